-- PostgreSQL tables of the data layer; re-runnable. setup.sh runs it in both databases (ssm, and ssm_guide for the second set of guide methods).

-- begin J1-J9
-- end J1-J9

-- begin J10-J19
-- end J10-J19

-- begin J20-J22, J32, J33
-- end J20-J22, J32, J33

-- begin J23-J27
-- end J23-J27

-- begin J28-J31
-- end J28-J31

-- begin J34-J37
-- end J34-J37

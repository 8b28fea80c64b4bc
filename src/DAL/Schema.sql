-- PostgreSQL tables of the data layer; re-runnable. setup.sh runs it in both databases (ssm, and ssm_guide for the second set of guide methods).

-- shared tables (used by several areas)
CREATE TABLE IF NOT EXISTS terminal (
    terminal_code varchar(32) PRIMARY KEY,
    terminal_mac varchar(32) UNIQUE,
    terminal_key varchar(64),
    terminal_type_code varchar(32),
    terminal_type_id varchar(32),
    address varchar(128),
    device_status varchar(16),
    version varchar(32),
    institution_id varchar(32),
    forbid_send varchar(1) DEFAULT '0',
    discarded_cards int DEFAULT 0
);
-- role: operator (经办人), checker (检票员), locker (锁管理员), admin
CREATE TABLE IF NOT EXISTS operator (
    number varchar(32) PRIMARY KEY,
    name varchar(64),
    password varchar(64),
    finger text,
    role varchar(16),
    photo text,
    print_authority varchar(1) DEFAULT '0'
);
CREATE TABLE IF NOT EXISTS operator_right (
    number varchar(32),
    terminal_code varchar(32),
    PRIMARY KEY (number, terminal_code)
);
-- one row per transaction (Start*/End*), read back for reprint and statistics
CREATE TABLE IF NOT EXISTS operation_log (
    serial varchar(64) PRIMARY KEY,
    operation varchar(32),
    terminal_code varchar(32),
    user_id varchar(32),
    patient varchar(64),
    idcard varchar(32),
    card varchar(32),
    card_type varchar(16),
    patient_id varchar(32),
    amount numeric(12,2),
    med_fund numeric(12,2),
    med_account numeric(12,2),
    hos_account numeric(12,2),
    receipt varchar(64),
    register_no varchar(64),
    status varchar(16),
    tran_flow varchar(64),
    balance numeric(12,2),
    pay_mode varchar(16),
    pay_bank varchar(32),
    pos_trans_no varchar(64),
    cash_count int,
    day varchar(32),
    city_card_no varchar(32),
    begin_time timestamp DEFAULT now(),
    end_time timestamp
);
CREATE TABLE IF NOT EXISTS info_drugtable (
    item_class varchar(16),
    drug_code varchar(32),
    drug_name varchar(128),
    initials varchar(32),
    spec varchar(64),
    price varchar(16),
    unit varchar(16)
);
CREATE TABLE IF NOT EXISTS info_drugtable_hz (LIKE info_drugtable);
-- orders of each pay channel, keyed by out_trade_no
CREATE TABLE IF NOT EXISTS h_org_medalipayorder (
    out_trade_no varchar(64) PRIMARY KEY,
    trade_no varchar(64),
    person_id varchar(32),
    terminal_code varchar(32),
    total_amount numeric(12,2),
    total_refund numeric(12,2) DEFAULT 0,
    buyer_pay_amount numeric(12,2),
    state varchar(32),
    pay_time varchar(32),
    request_json text,
    response_json text,
    gmt_refund_pay varchar(32),
    send_back_fee numeric(12,2),
    error_code varchar(64),
    error_msg varchar(256),
    created timestamp DEFAULT now(),
    updated timestamp
);
CREATE TABLE IF NOT EXISTS h_org_medwechatorder (LIKE h_org_medalipayorder INCLUDING DEFAULTS INCLUDING CONSTRAINTS INCLUDING INDEXES);
CREATE TABLE IF NOT EXISTS h_org_chinaunipayorder (LIKE h_org_medalipayorder INCLUDING DEFAULTS INCLUDING CONSTRAINTS INCLUDING INDEXES);
CREATE TABLE IF NOT EXISTS h_org_feifanorder (LIKE h_org_medalipayorder INCLUDING DEFAULTS INCLUDING CONSTRAINTS INCLUDING INDEXES);
-- refunds of all channels, amounts signed (negative)
CREATE TABLE IF NOT EXISTS refund_trade (
    out_trade_no varchar(64),
    out_request_no varchar(64),
    refund_amount numeric(12,2),
    trade_no varchar(64),
    created timestamp DEFAULT now()
);

-- begin J1-J9
-- end J1-J9

-- begin J10-J19
-- issued cards; status '0' = sent, other = failed send
CREATE TABLE IF NOT EXISTS card_record (
    serial varchar(64), terminal_code varchar(32), bank_terminal_no varchar(32), patient_name varchar(64),
    patient_no varchar(32), card_type_id varchar(16), idcard_no varchar(32), card_no varchar(32), telephone varchar(32),
    card_time timestamp DEFAULT now(), status varchar(16), fee numeric(12,2), operator_no varchar(32),
    bank_card_no varchar(32), nation varchar(32), job varchar(64), sex varchar(8), address varchar(256)
);
-- persons and card bindings; status '0' = not uploaded, '1' = uploaded
CREATE TABLE IF NOT EXISTS person_direc_info (
    terminal_id varchar(32), id_card_no varchar(32), name varchar(64), status varchar(16), tel_no varchar(32),
    pic_base64 text, m_card_no varchar(32), security_no varchar(64), open_id varchar(64), card_type_id varchar(16),
    ext_data text, is_default varchar(1) DEFAULT '0', created timestamp DEFAULT now()
);
CREATE TABLE IF NOT EXISTS accompany_card (
    patient_name varchar(64), in_patient_id varchar(32), ward varchar(64), bed_no varchar(16), person_name varchar(64),
    person_tel varchar(32), person_idcard_no varchar(32), relationship varchar(32), person_address varchar(256),
    person_detail_address varchar(256), hat_free_photo text, idcard_image text, nucleic_acid_report_image text,
    state varchar(16), remark varchar(256), created timestamp DEFAULT now()
);
CREATE TABLE IF NOT EXISTS his_bill_sync_log (
    id varchar(64) PRIMARY KEY, input text, output text, ip varchar(64), success varchar(1) DEFAULT '0',
    created timestamp DEFAULT now()
);
CREATE TABLE IF NOT EXISTS his_bill (
    trade_no varchar(64), trade_time timestamp, amount numeric(12,2), pay_mode varchar(16), patient_id varchar(32)
);
CREATE TABLE IF NOT EXISTS note_box_clear (
    terminal_code varchar(32), operator_no varchar(32), operator_name varchar(64), clear_time timestamp,
    last_clear_time timestamp, total_amount numeric(12,2), total_count int
);
CREATE TABLE IF NOT EXISTS health_card_operation (
    terminal_code varchar(32), operator_id varchar(32), card_no varchar(32), operation_type varchar(16),
    operation_time timestamp DEFAULT now()
);
CREATE TABLE IF NOT EXISTS health_card_clear (
    terminal_code varchar(32), operator_id varchar(32), clear_time timestamp, last_clear_time timestamp, card_count int
);
CREATE TABLE IF NOT EXISTS health_card_authority (
    terminal_code varchar(32), id_card_no varchar(32), name varchar(64), message varchar(256),
    created timestamp DEFAULT now(), PRIMARY KEY (terminal_code, id_card_no)
);
-- end J10-J19

-- begin J20-J22, J32, J33
-- end J20-J22, J32, J33

-- begin J23-J27
-- end J23-J27

-- begin J28-J31
-- end J28-J31

-- begin J34-J37
-- end J34-J37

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
-- end J10-J19

-- begin J20-J22, J32, J33
-- end J20-J22, J32, J33

-- begin J23-J27
-- end J23-J27

-- begin J28-J31
-- 退款请求（定时退款用），金额为元
CREATE TABLE IF NOT EXISTS h_org_refundrequest (
    out_trade_no varchar(64),
    trade_no varchar(64),
    total_fee numeric(12,2),
    refund_fee numeric(12,2),
    type varchar(16),
    return_result text,
    created timestamp DEFAULT now()
);
-- 平台账单（GetBankBill），按 trade_time 的日期整日替换
CREATE TABLE IF NOT EXISTS h_org_platformbill (
    id uuid PRIMARY KEY,
    platform_id int,
    platform_name varchar(64),
    source text,
    trade_time timestamp,
    trade_no varchar(64),
    amount numeric(12,2)
);
-- 银行账单（GetBankBillNew），按 settlement_date (yyyyMMdd) 整日替换
CREATE TABLE IF NOT EXISTS h_org_bankbill (
    id uuid PRIMARY KEY,
    merchant_no varchar(15),
    bank_terminal_no varchar(8),
    pos_serial varchar(6),
    bank_card_no varchar(30),
    bank_transe_time timestamp,
    transe_amount numeric(17,2),
    charge_amount numeric(17,2),
    settlement_amount numeric(17,2),
    settlement_date varchar(8)
);
-- 银联商户对账单（INN），按 bill_date + seller_name 替换；其余列为 INN 同名字段的原文
CREATE TABLE IF NOT EXISTS h_org_chinaunipaybill (
    bill_date varchar(16),
    seller_name varchar(64),
    trade_code varchar(3),
    trace_no varchar(6),
    trans_time varchar(10),
    account_no varchar(19),
    amount varchar(12),
    query_id varchar(21),
    order_no varchar(32),
    merchant_fee varchar(13),
    settle_amount varchar(13),
    merchant_code varchar(15),
    terminal_no varchar(8)
);
-- end J28-J31

-- begin J34-J37
-- end J34-J37

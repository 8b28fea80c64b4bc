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

-- terminals and operators
CREATE SEQUENCE IF NOT EXISTS terminal_code_seq;
CREATE SEQUENCE IF NOT EXISTS sn_seq;
-- daily serial counter, one row per day
CREATE TABLE IF NOT EXISTS sn_daily (day date PRIMARY KEY, num int NOT NULL);
CREATE TABLE IF NOT EXISTS ad_info (id serial PRIMARY KEY, title varchar(128), content text, url varchar(256));
CREATE TABLE IF NOT EXISTS print_result (id serial PRIMARY KEY, patient_id varchar(32), idcard varchar(32), xml_list text, type varchar(16), print_time timestamp DEFAULT now());
CREATE TABLE IF NOT EXISTS print_log (id serial PRIMARY KEY, idcard varchar(32), report_id varchar(64), type varchar(16), user_id varchar(32), pages int, log_time timestamp DEFAULT now());
CREATE TABLE IF NOT EXISTS print_consumable_log (id serial PRIMARY KEY, terminal_code varchar(32), status varchar(16), paper varchar(16), ink varchar(16), log_time timestamp DEFAULT now());
-- the hospital itself: a single row
CREATE TABLE IF NOT EXISTS hos_info (id int PRIMARY KEY DEFAULT 1 CHECK (id = 1), name varchar(128), address varchar(256), tel varchar(32), introduction text);
CREATE TABLE IF NOT EXISTS hos_department (dept_code varchar(32) PRIMARY KEY, dept_name varchar(64), address varchar(128));
CREATE TABLE IF NOT EXISTS hos_doctor (doctor_code varchar(32) PRIMARY KEY, doctor_name varchar(64), dept_code varchar(32), doctor_level varchar(32), introduction text);
-- nurse station: room per terminal, beds per room, nurses per bed
CREATE TABLE IF NOT EXISTS ns_room (room_code varchar(32) PRIMARY KEY, room_name varchar(64), terminal_code varchar(32));
CREATE TABLE IF NOT EXISTS ns_bed (bed_id varchar(32) PRIMARY KEY, bed_name varchar(32), room_code varchar(32), patient_name varchar(64));
CREATE TABLE IF NOT EXISTS ns_bed_nurse (bed_id varchar(32), nurse_code varchar(32), nurse_name varchar(64), PRIMARY KEY (bed_id, nurse_code));

-- cards and patients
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

-- registration, surveys, hospital guide and terminal upkeep
-- registration settings: set_name REG (GetConfig) or WY (WYGetConfig), key = ConfigInfo property (ClinicTime, Age, ...)
CREATE TABLE IF NOT EXISTS reg_config (set_name varchar(8), key varchar(32), value varchar(64), PRIMARY KEY (set_name, key));
CREATE TABLE IF NOT EXISTS reg_pactcode (set_name varchar(8), reg_type_code varchar(32), reg_type_name varchar(64), reg_level_code varchar(32), is_disease varchar(1), sort int);
-- kind: REG (GetDepartment), WY1 (WY level-one types), WYJZ (WY clinic departments)
CREATE TABLE IF NOT EXISTS reg_department (kind varchar(8), dept_code varchar(32), dept_name varchar(64), address varchar(128));
CREATE TABLE IF NOT EXISTS reg_disease_type (disease_code varchar(32) PRIMARY KEY, disease_name varchar(64));
CREATE TABLE IF NOT EXISTS reg_disease_dept (disease_code varchar(32), dept_code varchar(32), PRIMARY KEY (disease_code, dept_code));
CREATE TABLE IF NOT EXISTS sat_question (sa_name varchar(64), question_id varchar(32), question varchar(256), sort int);
CREATE TABLE IF NOT EXISTS sat_answer (id serial PRIMARY KEY, sa_name varchar(64), terminal_code varchar(32), answers text, created timestamp DEFAULT now());
CREATE TABLE IF NOT EXISTS survey_questionnaire (name varchar(64) PRIMARY KEY, content text);
CREATE TABLE IF NOT EXISTS survey_upload (id serial PRIMARY KEY, content jsonb, created timestamp DEFAULT now());
-- hospital guide (also read from ssm_guide by the _Neusoft methods); sex NULL or '' = both
CREATE TABLE IF NOT EXISTS guide_part (part_no varchar(32) PRIMARY KEY, part_name varchar(64), father_part_no varchar(32), sex varchar(1));
CREATE TABLE IF NOT EXISTS guide_part_dept (part_no varchar(32), dept_name varchar(64), dept_intro text);
CREATE TABLE IF NOT EXISTS com_code (type_name varchar(32), code_no varchar(32), name varchar(64), PRIMARY KEY (type_name, code_no));
CREATE TABLE IF NOT EXISTS inspection_record (inspection_id varchar(64), inspector varchar(64), inspection_date varchar(32), terminal_id varchar(32), institution_result text, created timestamp DEFAULT now());
CREATE TABLE IF NOT EXISTS exception_device (terminal_id varchar(32), device_name varchar(64), reason varchar(256), start_time varchar(32), end_time varchar(32), status varchar(16), times varchar(16), inspection_id varchar(64), created timestamp DEFAULT now());
CREATE TABLE IF NOT EXISTS terminal_power (terminal_code varchar(32), start_time varchar(32), end_time varchar(32), status varchar(16), workdate varchar(32), created timestamp DEFAULT now());
CREATE TABLE IF NOT EXISTS face_detect (id serial PRIMARY KEY, type varchar(32), operation varchar(32), scores varchar(256), created timestamp DEFAULT now());

-- payments
-- Alipay detail bill rows (H_org_AlipayMedData), amounts in yuan
CREATE TABLE IF NOT EXISTS h_org_alipaybill (
    bill_date varchar(16),
    seller_name varchar(64),
    trade_no varchar(64),
    out_trade_no varchar(64),
    biz_type varchar(32),
    create_time varchar(32),
    finish_time varchar(32),
    total_amount numeric(12,2),
    receipt_amount numeric(12,2),
    refund_no varchar(64),
    service_fee numeric(12,2)
);
-- WeChat bill rows, amounts in yuan
CREATE TABLE IF NOT EXISTS h_org_wechatbill (
    bill_date varchar(16),
    seller_name varchar(64),
    trade_time varchar(32),
    transaction_id varchar(64),
    out_trade_no varchar(64),
    trade_type varchar(32),
    trade_state varchar(32),
    total_fee numeric(12,2),
    refund_id varchar(64),
    out_refund_no varchar(64),
    refund_fee numeric(12,2),
    refund_status varchar(32),
    fee numeric(12,5)
);
-- QR pay transactions to send back (sent_time NULL = not sent yet)
CREATE TABLE IF NOT EXISTS qr_pay_trans_log (
    id serial PRIMARY KEY,
    sn varchar(64),
    out_trade_no varchar(64),
    trade_no varchar(64),
    pay_mode varchar(16),
    hospital varchar(32),
    created timestamp DEFAULT now(),
    sent_time timestamp
);
-- terminal actions (BeginSaveAction/EndSaveAction), sent back once ended
CREATE TABLE IF NOT EXISTS terminal_action (
    id varchar(36) PRIMARY KEY DEFAULT gen_random_uuid()::text,
    terminal_code varchar(32),
    action_name varchar(64),
    content text,
    begin_time timestamp DEFAULT now(),
    end_time timestamp,
    sent_time timestamp
);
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

-- online services
-- online outpatient payment records; DealBizInfoTemp moves dealt temp records in here
CREATE TABLE IF NOT EXISTS online_biz_info (
    biz_no varchar(64) PRIMARY KEY,
    patient_id varchar(32),
    id_card_no varchar(32),
    amount numeric(12,2),
    status varchar(16),
    content text,
    create_time timestamp DEFAULT now(),
    update_time timestamp
);
CREATE TABLE IF NOT EXISTS online_biz_citycare (LIKE online_biz_info INCLUDING ALL);
CREATE TABLE IF NOT EXISTS online_biz_temp (LIKE online_biz_info INCLUDING ALL);
ALTER TABLE online_biz_temp ADD COLUMN IF NOT EXISTS deal_time timestamp;
CREATE SEQUENCE IF NOT EXISTS online_virtual_card_seq;
CREATE TABLE IF NOT EXISTS online_virtual_card (
    card_no varchar(32) PRIMARY KEY DEFAULT 'V' || lpad(nextval('online_virtual_card_seq')::text, 9, '0'),
    id_card_no varchar(32) UNIQUE,
    name varchar(64),
    tel_no varchar(32),
    security_no varchar(32),
    create_time timestamp DEFAULT now()
);
CREATE TABLE IF NOT EXISTS mobile_citycare_log (
    id bigserial PRIMARY KEY,
    biz_no varchar(64),
    id_card_no varchar(32),
    content text,
    status varchar(16),
    create_time timestamp DEFAULT now(),
    update_time timestamp
);

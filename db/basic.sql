-- 外科聯絡單(02-03-05)資料庫: 可重複執行, 不影響已存檔的手術資料
CREATE DATABASE IF NOT EXISTS basic_dw CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'basic_dw'@'localhost' IDENTIFIED BY 'basic_dw';
GRANT SELECT, INSERT, UPDATE, DELETE ON basic_dw.* TO 'basic_dw'@'localhost';
USE basic_dw;

-- 手術: 存檔的外科聯絡單號與已確認的章節資料表(逗號分隔)
CREATE TABLE IF NOT EXISTS SURGERY_MAIN (
  SM_ID int AUTO_INCREMENT PRIMARY KEY,
  SM_HOSPITALID varchar(10) NOT NULL,
  SM_TRANSID varchar(20) NOT NULL,
  SM_OPERATIVENO varchar(20) NOT NULL,
  SM_SURGERYID varchar(20) NOT NULL,
  SM_VERIFYTABLES varchar(200) NOT NULL DEFAULT '',
  UNIQUE (SM_HOSPITALID, SM_TRANSID, SM_OPERATIVENO)
);

-- 外科聯絡單欄位: CP_TYPE 0 radio, 2 text; CP_COLUMNREFCODE 詞彙類型
CREATE TABLE IF NOT EXISTS SURGERY_COLUMNS (
  CP_COMPARISONID int PRIMARY KEY,
  CP_SURGERYID varchar(20) NOT NULL,
  CP_TABLENAME varchar(64) NOT NULL,
  CP_COLUMNNAME varchar(64) NOT NULL,
  CP_SURGERYGROUP varchar(20) NOT NULL,
  CP_TYPE int NOT NULL,
  CP_ISNULL char(1) NOT NULL DEFAULT 'Y',
  CP_COLUMNREFCODE varchar(20) NOT NULL DEFAULT '',
  CP_OTHER char(1) NOT NULL DEFAULT 'N',
  CP_OTHERLENGTH int NULL,
  CP_TEXTLENGTH int NULL,
  CP_TOOLTIP varchar(200) NOT NULL DEFAULT ''
);

-- 詞彙: WT_DISPLAY N 不顯示
CREATE TABLE IF NOT EXISTS WORD_TYPE (
  WT_SYSTEM varchar(10) NOT NULL,
  WT_TYPE varchar(20) NOT NULL,
  WT_VALUE varchar(20) NOT NULL,
  WT_DISPLAY char(1) NOT NULL DEFAULT 'Y',
  WT_SORT int NOT NULL,
  PRIMARY KEY (WT_SYSTEM, WT_TYPE, WT_VALUE)
);

-- 章節資料表, 以SM_ID對應手術
CREATE TABLE IF NOT EXISTS Pre_Operation (
  SM_ID int PRIMARY KEY,
  Operative_No varchar(20) NULL,
  Anesthesia varchar(20) NULL,
  Blood_Loss int NULL,
  Surgeon varchar(30) NULL
);
CREATE TABLE IF NOT EXISTS Post_Operation (
  SM_ID int PRIMARY KEY,
  Position varchar(30) NULL,
  Body_Temp decimal(4,1) NULL,
  Discharge_Date datetime NULL
);

REPLACE INTO SURGERY_COLUMNS (CP_COMPARISONID, CP_SURGERYID, CP_TABLENAME, CP_COLUMNNAME, CP_SURGERYGROUP, CP_TYPE, CP_ISNULL, CP_COLUMNREFCODE, CP_OTHER, CP_OTHERLENGTH, CP_TEXTLENGTH, CP_TOOLTIP) VALUES
  (1, 'SF01', 'Pre_Operation', 'Operative_No', 'pre', 2, 'Y', '', 'N', NULL, NULL, ''),
  (2, 'SF01', 'Pre_Operation', 'Anesthesia', 'pre', 0, 'N', 'ANES', 'N', NULL, NULL, ''),
  (3, 'SF01', 'Pre_Operation', 'Blood_Loss', 'pre', 2, 'Y', '', 'N', NULL, NULL, ''),
  (4, 'SF01', 'Pre_Operation', 'Surgeon', 'pre', 2, 'N', '', 'N', NULL, 20, '主刀醫師 "姓名"'),
  (5, 'SF01', 'Post_Operation', 'Position', 'post', 0, 'Y', 'POS', 'Y', 20, NULL, ''),
  (6, 'SF01', 'Post_Operation', 'Body_Temp', 'post', 2, 'Y', '', 'N', NULL, NULL, ''),
  (7, 'SF01', 'Post_Operation', 'Discharge_Date', 'post', 2, 'Y', '', 'N', NULL, NULL, '');

REPLACE INTO WORD_TYPE (WT_SYSTEM, WT_TYPE, WT_VALUE, WT_DISPLAY, WT_SORT) VALUES
  ('BSC', 'ANES', 'GA', 'Y', 1),
  ('BSC', 'ANES', 'LA', 'Y', 2),
  ('BSC', 'ANES', 'SA', 'N', 3),
  ('BSC', 'POS', 'SUPINE', 'Y', 1),
  ('BSC', 'POS', 'PRONE', 'Y', 2);

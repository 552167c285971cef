-- Saved operations of the tests, under the signed-in hospital H01 and another hospital H02
REPLACE INTO SURGERY_MAIN (SM_ID, SM_HOSPITALID, SM_TRANSID, SM_OPERATIVENO, SM_SURGERYID, SM_VERIFYTABLES) VALUES
  (9001, 'H01', 'T1', 'OP1', 'SF01', ''),
  (9002, 'H01', 'T2', 'OP2', 'SF01', 'Pre_Operation'),
  (9003, 'H02', 'T3', 'OP3', 'SF01', '');
REPLACE INTO Pre_Operation (SM_ID, Operative_No, Anesthesia, Blood_Loss, Surgeon) VALUES
  (9001, 'X9', 'GA', 300, 'Dr Wang'),
  (9002, NULL, 'SA', NULL, NULL),
  (9003, NULL, 'LA', NULL, 'Dr Other');
REPLACE INTO Post_Operation (SM_ID, Position, Body_Temp, Discharge_Date) VALUES
  (9001, 'SUPINE', 36.5, '2026-03-04 15:20:00'),
  (9002, 'Lateral <tilt>', NULL, NULL);

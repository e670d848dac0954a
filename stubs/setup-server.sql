-- Stand-in for SQL Server's own setup: its dialect, the sys.databases view and the logins that VNDBScripter uses.
SET GLOBAL sql_mode = 'MSSQL';
CREATE DATABASE IF NOT EXISTS sys;
CREATE OR REPLACE VIEW sys.databases AS SELECT SCHEMA_NAME AS Name FROM information_schema.SCHEMATA;
CREATE USER IF NOT EXISTS 'sa'@'localhost';
GRANT ALL ON *.* TO 'sa'@'localhost' WITH GRANT OPTION;
CREATE USER IF NOT EXISTS 'app_user'@'localhost' IDENTIFIED BY '<password>';
GRANT ALL ON *.* TO 'app_user'@'localhost';

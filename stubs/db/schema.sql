-- Stand-in for the firm's SQL Server databases: the tables and columns that SelneVel's SQL reads,
-- for MariaDB, loaded into both the main database and the Pajek database.
CREATE TABLE TXT (TXT VARCHAR(200) NOT NULL, STATUS INT NOT NULL);
CREATE TABLE Types (Type INT NOT NULL PRIMARY KEY, DocumentTitle VARCHAR(100));
CREATE TABLE Head (Head VARCHAR(50) NOT NULL, Firm INT NOT NULL, Status INT, AddParam1 VARCHAR(50), AddParam2 VARCHAR(50),
    AddParam3 VARCHAR(200), MRead1 VARCHAR(50), MRead2 VARCHAR(50), DTLastPrint DATETIME, PRIMARY KEY (Head, Firm));
CREATE TABLE Subject (Code VARCHAR(50) NOT NULL, Firm INT NOT NULL, Name VARCHAR(100));
CREATE TABLE Users (UserName VARCHAR(100), Password VARCHAR(50));
CREATE TABLE Position (Head VARCHAR(50), Firm INT, Code VARCHAR(50), Amount1 DECIMAL(18,4), Unit1 INT, DelNote VARCHAR(50));
CREATE TABLE Object (Code VARCHAR(50), Firm INT, Type INT, Name VARCHAR(100));
CREATE TABLE Products (Code VARCHAR(50), Firm INT, Type INT, Price1 DECIMAL(18,4), Price2 DECIMAL(18,4), Price3 DECIMAL(18,4), AddParam1 VARCHAR(10));
CREATE TABLE Documents_stock_link (Head VARCHAR(50), SIdd INT);
CREATE TABLE Stock (SIdd INT PRIMARY KEY, ObjectSerial VARCHAR(50), ObjectCode VARCHAR(50));
-- SQL Server's GETDATE().
CREATE FUNCTION GETDATE() RETURNS DATETIME RETURN NOW();

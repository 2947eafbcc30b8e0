-- The table that Web.cs maps, for MariaDB: its database dbo stands for SQL Server's schema dbo.
CREATE DATABASE IF NOT EXISTS dbo;
CREATE TABLE IF NOT EXISTS dbo.FoxTVSeries (NodeID int AUTO_INCREMENT PRIMARY KEY, ParentID int NULL, NodeText text);
-- The user that the SQL Server stand-in logs in with.
CREATE USER IF NOT EXISTS tvseries@localhost IDENTIFIED BY 'tvseries';
GRANT ALL ON dbo.* TO tvseries@localhost;

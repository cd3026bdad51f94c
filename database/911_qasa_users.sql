-- Stand-in for the QASA host's user table (qasaVellaza_db.dbo.qaQt_User on SQL Server, the
-- schema qasavellaza_db here): the host keeps its users; CalvaLin only counts them
-- (DashboardDB.GetActiveUsers), so the table holds no more than a user's id and name.

CREATE SCHEMA IF NOT EXISTS qasavellaza_db;

CREATE TABLE IF NOT EXISTS qasavellaza_db.qaqt_user (
    id         serial PRIMARY KEY,
    user_name  text
);

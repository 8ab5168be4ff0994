CREATE DATABASE IF NOT EXISTS tabletime CHARACTER SET utf8mb4;
USE tabletime;

CREATE TABLE office (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100), comment VARCHAR(255));
CREATE TABLE gruppa (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));
CREATE TABLE teacher (id INT AUTO_INCREMENT PRIMARY KEY, first_name VARCHAR(100), middle_name VARCHAR(100), last_name VARCHAR(100));

CREATE TABLE tabletime_basic_day (id INT AUTO_INCREMENT PRIMARY KEY, day VARCHAR(20));
CREATE TABLE tabletime_basic (id INT AUTO_INCREMENT PRIMARY KEY, para INT, day INT, type VARCHAR(20), cabinet INT, gruppa INT,
    disciplina VARCHAR(255), teacher INT, subgroup INT);

CREATE TABLE tabletime_change_day (id INT AUTO_INCREMENT PRIMARY KEY, date_table DATE, day VARCHAR(20), type VARCHAR(20));
CREATE TABLE tabletime_change (id INT AUTO_INCREMENT PRIMARY KEY, para INT, day INT, cabinet INT, subgroup INT, gruppa INT,
    disciplina VARCHAR(255), who_teacher INT, whom_teacher INT);

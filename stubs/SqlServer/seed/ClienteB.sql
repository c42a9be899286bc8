-- Stand-in seed (replaces a client's SQL Server database): catalog ClienteB, loaded on the stand-in's first start.
CREATE TABLE Unidades (CodUnidade INT NOT NULL PRIMARY KEY, Nome VARCHAR(100));
INSERT INTO Unidades (CodUnidade, Nome) VALUES (201, 'Loja Sul'), (202, 'Loja Oeste');

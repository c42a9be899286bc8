-- Stand-in seed (replaces a client's SQL Server database): catalog ClienteA, loaded on the stand-in's first start.
CREATE TABLE Unidades (CodUnidade INT NOT NULL PRIMARY KEY, Nome VARCHAR(100));
INSERT INTO Unidades (CodUnidade, Nome) VALUES (101, 'Matriz'), (102, 'Filial Centro'), (103, 'Filial Norte');

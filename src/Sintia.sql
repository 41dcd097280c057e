-- Base de datos Sintia: las tablas y los procedimientos almacenados que usa el remito.
-- El ID de cada tabla va primero: las grillas leen el ID de la columna 0.

CREATE TABLE Importadores_Remito (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    nombre nvarchar(100) NOT NULL,
    domicilio nvarchar(200) NULL,
    CUIT nvarchar(20) NOT NULL,
    iva nvarchar(50) NULL,
    Telefono nvarchar(50) NULL
)
GO

CREATE TABLE Transportistas_Remito (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Nombre nvarchar(100) NOT NULL,
    CUIT nvarchar(20) NOT NULL
)
GO

CREATE PROCEDURE AltaImportadores_Remito @nombre nvarchar(100), @domicilio nvarchar(200), @cuit nvarchar(20), @telefono nvarchar(50), @iva nvarchar(50)
AS
INSERT INTO Importadores_Remito (nombre, domicilio, CUIT, iva, Telefono) VALUES (@nombre, @domicilio, @cuit, @iva, @telefono)
GO

CREATE PROCEDURE Update_Importadores @ID int, @nombre nvarchar(100), @domicilio nvarchar(200), @cuit nvarchar(20), @telefono nvarchar(50), @iva nvarchar(50)
AS
UPDATE Importadores_Remito SET nombre = @nombre, domicilio = @domicilio, CUIT = @cuit, iva = @iva, Telefono = @telefono WHERE ID = @ID
GO

CREATE PROCEDURE BajaImportador @ID int
AS
DELETE FROM Importadores_Remito WHERE ID = @ID
GO

CREATE PROCEDURE AltaTransportistas_Remito @nombre nvarchar(100), @cuit nvarchar(20)
AS
INSERT INTO Transportistas_Remito (Nombre, CUIT) VALUES (@nombre, @cuit)
GO

CREATE PROCEDURE Update_Transportistas @ID int, @nombre nvarchar(100), @cuit nvarchar(20)
AS
UPDATE Transportistas_Remito SET Nombre = @nombre, CUIT = @cuit WHERE ID = @ID
GO

CREATE PROCEDURE BajaTransportista @ID int
AS
DELETE FROM Transportistas_Remito WHERE ID = @ID
GO

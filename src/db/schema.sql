-- Schema of the bedsrate database: the tables behind DefaultContext and the procedures the repositories call.
-- Loaded by start.sh; it can be loaded again on a database that already holds it.

CREATE TABLE IF NOT EXISTS agencia_beds (
    iIdAgencia INT AUTO_INCREMENT PRIMARY KEY,
    vcNroDocumento VARCHAR(20) NOT NULL,
    vcRazonSocial VARCHAR(200) NOT NULL,
    vcRepresentanteLegal VARCHAR(200) NOT NULL,
    vcTelefono VARCHAR(50) NULL,
    vcCorreoElectronico VARCHAR(200) NULL,
    vcDireccion VARCHAR(300) NULL,
    bActivo BOOLEAN NOT NULL,
    dtFechaRegistro DATETIME NOT NULL,
    iIdUsuarioRegistro INT NULL,
    dtFechaAlta DATETIME NULL,
    iIdUsuarioAlta INT NULL,
    bAgenciaExterna BOOLEAN NOT NULL DEFAULT 0,
    iIdUsuarioAdministrador INT NULL
);

CREATE TABLE IF NOT EXISTS usuario_beds (
    iIdUsuario INT AUTO_INCREMENT PRIMARY KEY,
    iIdAgencia INT NOT NULL,
    vcNroDocumento VARCHAR(20) NULL,
    vcNombre VARCHAR(100) NULL,
    vcApellido VARCHAR(100) NULL,
    vcUsuario VARCHAR(100) NOT NULL,
    vcContrasenaSegura VARCHAR(500) NOT NULL,
    vcCorreoElectronico VARCHAR(200) NULL,
    bActivo BOOLEAN NOT NULL,
    dtFechaRegistro DATETIME NOT NULL,
    iIdUsuarioRegistro INT NULL,
    bSuperUsuario BOOLEAN NOT NULL,
    vcKey VARCHAR(500) NOT NULL
);

CREATE TABLE IF NOT EXISTS Test (
    iIdTest INT AUTO_INCREMENT PRIMARY KEY,
    vcTest VARCHAR(100) NULL
);

INSERT IGNORE INTO Test (iIdTest, vcTest) VALUES (1, 'Test uno'), (2, 'Test dos');

DELIMITER //

DROP PROCEDURE IF EXISTS Agencia_beds_Registrar //
CREATE PROCEDURE Agencia_beds_Registrar(IN pNroDocumento VARCHAR(20), IN pRazonSocial VARCHAR(200), IN pRepresentanteLegal VARCHAR(200), IN pTelefono VARCHAR(50), IN pCorreoElectronico VARCHAR(200), IN pDireccion VARCHAR(300), OUT pIdAgencia INT)
BEGIN
    INSERT INTO agencia_beds (vcNroDocumento, vcRazonSocial, vcRepresentanteLegal, vcTelefono, vcCorreoElectronico, vcDireccion, bActivo, dtFechaRegistro)
    VALUES (pNroDocumento, pRazonSocial, pRepresentanteLegal, pTelefono, pCorreoElectronico, pDireccion, 1, NOW());
    SET pIdAgencia = LAST_INSERT_ID();
END //

DROP PROCEDURE IF EXISTS Agencia_beds_VerificarExistencia //
CREATE PROCEDURE Agencia_beds_VerificarExistencia(IN pNroDocumento VARCHAR(20), OUT pExiste INT)
BEGIN
    SELECT COUNT(*) INTO pExiste FROM agencia_beds WHERE vcNroDocumento = pNroDocumento;
END //

DROP PROCEDURE IF EXISTS Usuario_beds_Registrar //
CREATE PROCEDURE Usuario_beds_Registrar(IN pIdAgencia INT, IN pNroDocumento VARCHAR(20), IN pNombre VARCHAR(100), IN pApellido VARCHAR(100), IN pUsuario VARCHAR(100), IN pContrasenaSegura VARCHAR(500), IN pCorreoElectronico VARCHAR(200), IN pIdUsuarioRegistro INT, IN pKey VARCHAR(500), IN pActivo BOOLEAN, IN pSuperUsuario BOOLEAN)
BEGIN
    INSERT INTO usuario_beds (iIdAgencia, vcNroDocumento, vcNombre, vcApellido, vcUsuario, vcContrasenaSegura, vcCorreoElectronico, bActivo, dtFechaRegistro, iIdUsuarioRegistro, bSuperUsuario, vcKey)
    VALUES (pIdAgencia, pNroDocumento, pNombre, pApellido, pUsuario, pContrasenaSegura, pCorreoElectronico, pActivo, NOW(), pIdUsuarioRegistro, pSuperUsuario, pKey);
END //

DROP PROCEDURE IF EXISTS Usuario_beds_VerificarExistencia //
CREATE PROCEDURE Usuario_beds_VerificarExistencia(IN pUsuario VARCHAR(100), OUT pExiste INT)
BEGIN
    SELECT COUNT(*) INTO pExiste FROM usuario_beds WHERE vcUsuario = pUsuario;
END //

DROP PROCEDURE IF EXISTS Usuario_beds_LoginSeguro //
CREATE PROCEDURE Usuario_beds_LoginSeguro(IN pUsuario VARCHAR(100))
BEGIN
    SELECT iIdUsuario, vcContrasenaSegura, vcKey FROM usuario_beds WHERE vcUsuario = pUsuario;
END //

DROP PROCEDURE IF EXISTS Usuario_beds_ObtenerxId //
CREATE PROCEDURE Usuario_beds_ObtenerxId(IN pIdUsuario INT)
BEGIN
    SELECT u.iIdUsuario, u.vcNombre, u.vcApellido, u.vcUsuario, u.bSuperUsuario, u.bActivo, a.bActivo AS bActivoAgencia, a.iIdAgencia, a.vcRazonSocial
    FROM usuario_beds u INNER JOIN agencia_beds a ON a.iIdAgencia = u.iIdAgencia
    WHERE u.iIdUsuario = pIdUsuario;
END //

DROP PROCEDURE IF EXISTS Test_List //
CREATE PROCEDURE Test_List()
BEGIN
    SELECT iIdTest, vcTest FROM Test;
END //

DELIMITER ;

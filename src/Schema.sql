-- The local database of the program, created when the file is new. One table a statement.
CREATE TABLE Sysparms (Storeid INTEGER NOT NULL DEFAULT 0, Keyid TEXT NOT NULL, Keyvalue TEXT, Type TEXT, isServer INTEGER NOT NULL DEFAULT 0, PRIMARY KEY (Storeid, Keyid));

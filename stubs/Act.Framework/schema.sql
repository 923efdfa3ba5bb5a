-- Stands in for the ACT! framework SDK: the tables of a PAD file, here a SQLite database.
-- IDs are GUIDs as lowercase text; STARTTIME is 'yyyy-MM-dd HH:mm'; ISCLEARED and ISEVENT are 0 or 1.
CREATE TABLE USERS (NAME TEXT PRIMARY KEY, PASSWORD TEXT NOT NULL);
CREATE TABLE CONTACT (ID TEXT PRIMARY KEY, NAME TEXT);
CREATE TABLE COMPANY (ID TEXT PRIMARY KEY, NAME TEXT);
-- QUERY: null for a static group; for a dynamic one, a WHERE clause over CONTACT C
CREATE TABLE GRP (ID TEXT PRIMARY KEY, NAME TEXT, QUERY TEXT);
CREATE TABLE OPPORTUNITY (ID TEXT PRIMARY KEY, NAME TEXT);
CREATE TABLE ACTIVITY (ID TEXT PRIMARY KEY, REGARDING TEXT, STARTTIME TEXT NOT NULL,
    ISCLEARED INTEGER NOT NULL DEFAULT 0, ISEVENT INTEGER NOT NULL DEFAULT 0);
CREATE TABLE NOTE (ID TEXT PRIMARY KEY, NOTETEXT TEXT);
CREATE TABLE HISTORY (ID TEXT PRIMARY KEY, REGARDING TEXT);
-- every association: group to contact (static member), to opportunity and to company, company to
-- contact and to opportunity, note and history to contact, company, group and opportunity, activity
-- to group, contact to secondary contact
CREATE TABLE LINK (PARENT TEXT NOT NULL, CHILD TEXT NOT NULL, PRIMARY KEY (PARENT, CHILD));

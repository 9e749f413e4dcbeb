-- The club's MySQL/MariaDB schema: the tables that dbContext maps and the views the app reads.
-- Loaded by scripts/start-db.sh into an empty database.

CREATE TABLE `configs` (
    `id` int NOT NULL AUTO_INCREMENT,
    `accountname` varchar(100) NULL,
    `aboutclub` varchar(5000) NULL DEFAULT '',
    `aboutapp` varchar(5000) NULL DEFAULT '',
    `aboutmustard` varchar(5000) NULL DEFAULT '',
    `emailfrom` tinytext NULL,
    `smtpserver` tinytext NULL,
    `smtpport` tinytext NULL,
    `smtpssl` tinyint NULL DEFAULT '0',
    `smtpusername` tinytext NULL,
    `smtppassword` tinytext NULL,
    `timedeleted` datetime NULL,
    CONSTRAINT `PK_configs` PRIMARY KEY (`id`)
);

CREATE TABLE `eventattendees` (
    `id` int NOT NULL AUTO_INCREMENT,
    `configsid` int NULL DEFAULT '0',
    `eventid` int NULL DEFAULT '0',
    `userdetailsid` int NULL DEFAULT '0',
    `option` varchar(45) NULL,
    `timeupdated` datetime NULL,
    `updatedbyuserid` int NULL DEFAULT '0',
    CONSTRAINT `PK_eventattendees` PRIMARY KEY (`id`)
);

CREATE TABLE `events` (
    `id` int NOT NULL AUTO_INCREMENT,
    `configsid` int NULL DEFAULT '0',
    `timeeventfrom` datetime NULL,
    `timeeventto` datetime NULL,
    `headline` varchar(500) NULL DEFAULT '',
    `meetingpoints` varchar(500) NULL DEFAULT '',
    `host` varchar(45) NULL DEFAULT '',
    `details` varchar(500) NULL DEFAULT '',
    `location` varchar(500) NULL DEFAULT '',
    `postcode` varchar(50) NULL DEFAULT '',
    `websiteinfo` varchar(200) NULL DEFAULT '',
    `websitetickets` varchar(500) NULL DEFAULT '',
    `facebook` varchar(200) NULL DEFAULT '',
    `isclubstand` tinyint NULL DEFAULT '0',
    `promocode` varchar(200) NULL DEFAULT '',
    `timecreated` datetime NULL,
    `createdbyuserid` int NULL DEFAULT '0',
    `createdbypcname` varchar(45) NULL,
    `timeupdated` datetime NULL,
    `updatedbyuserid` int NULL DEFAULT '0',
    `updatedbypcname` varchar(45) NULL,
    `timedeleted` datetime NULL,
    `deletedbyuserid` int NULL DEFAULT '0',
    `deletedbypcname` varchar(45) NULL,
    `mappinurl` varchar(450) NULL DEFAULT '',
    CONSTRAINT `PK_events` PRIMARY KEY (`id`)
);

CREATE TABLE `feedbacks` (
    `id` int NOT NULL AUTO_INCREMENT,
    `configsid` int NULL DEFAULT '0',
    `timecreated` datetime NULL,
    `createdbyuserid` int NULL DEFAULT '0',
    `details` varchar(5000) NULL DEFAULT '',
    CONSTRAINT `PK_feedbacks` PRIMARY KEY (`id`)
);

CREATE TABLE `requests` (
    `id` int NOT NULL AUTO_INCREMENT,
    `configsid` int NULL DEFAULT '0',
    `requesttype` varchar(45) NULL,
    `timestarted` datetime NULL,
    `timecompleted` datetime NULL,
    `emailto` varchar(1000) NULL,
    `emailcc` varchar(1000) NULL,
    `message` varchar(450) NULL,
    `timeemailsent` datetime NULL,
    `guid` tinytext NULL,
    `reportname` tinytext NULL,
    `timecreated` datetime NULL,
    `timeupdated` datetime NULL,
    `timedeleted` datetime NULL,
    `datefrom` datetime NULL,
    `dateto` datetime NULL,
    `userdetailsid` int NULL DEFAULT '0',
    CONSTRAINT `PK_requests` PRIMARY KEY (`id`)
);

CREATE TABLE `sponsors` (
    `id` int NOT NULL AUTO_INCREMENT,
    `configsid` int NULL DEFAULT '0',
    `businessname` varchar(200) NULL DEFAULT '',
    `businessdetails` varchar(500) NULL DEFAULT '',
    `headline` varchar(200) NULL DEFAULT '',
    `website` varchar(1000) NULL DEFAULT '',
    `email` varchar(200) NULL DEFAULT '',
    `telno` varchar(45) NULL DEFAULT '',
    `promocode` varchar(45) NULL DEFAULT '',
    `address` varchar(500) NULL DEFAULT '',
    `postcode` varchar(50) NULL DEFAULT '',
    `offers` varchar(1000) NULL DEFAULT '',
    `facebook` varchar(200) NULL DEFAULT '',
    `instagram` varchar(200) NULL DEFAULT '',
    `timecreated` datetime NULL,
    `createdbyuserid` int NULL DEFAULT '0',
    `createdbypcname` varchar(45) NULL,
    `timeupdated` datetime NULL,
    `updatedbyuserid` int NULL DEFAULT '0',
    `updatedbypcname` varchar(45) NULL,
    `timedeleted` datetime NULL,
    `deletedbyuserid` int NULL DEFAULT '0',
    `deletedbypcname` varchar(45) NULL,
    `mappinurl` varchar(450) NULL DEFAULT '',
    CONSTRAINT `PK_sponsors` PRIMARY KEY (`id`)
);

CREATE TABLE `userdetails` (
    `id` int NOT NULL AUTO_INCREMENT,
    `configsid` int NULL DEFAULT '0',
    `email` varchar(100) NULL DEFAULT '',
    `nickname` tinytext NULL,
    `role` varchar(45) NOT NULL DEFAULT 'user',
    `isdisabled` tinyint NULL DEFAULT '0',
    `firstname` varchar(100) NULL DEFAULT '',
    `Lastname` varchar(100) NULL DEFAULT '',
    `instagram` varchar(100) NULL DEFAULT '',
    `facebook` varchar(100) NULL DEFAULT '',
    `website` varchar(100) NULL DEFAULT '',
    `timecreated` datetime NULL,
    `createdbypcname` varchar(45) NULL,
    `timeupdated` datetime NULL,
    `updatedbypcname` varchar(45) NULL,
    `timedeleted` datetime NULL,
    `deletedbypcname` varchar(45) NULL,
    `refreshtoken` varchar(400) NULL,
    `passwordresetkey` tinytext NULL,
    `timepasswordresetexpires` datetime NULL,
    `password` varchar(500) NULL DEFAULT '',
    `s3idavatar` int NULL DEFAULT '0',
    `s3idphoto` int NULL DEFAULT '0',
    `about` varchar(5000) NULL DEFAULT '',
    `previouscars` varchar(5000) NULL DEFAULT '',
    `occupation` varchar(300) NULL DEFAULT '',
    `employer` varchar(1000) NULL DEFAULT '',
    `createdbyuserid` int NULL DEFAULT '0',
    `updatedbyuserid` int NULL DEFAULT '0',
    `deletedbyuserid` int NULL DEFAULT '0',
    CONSTRAINT `PK_userdetails` PRIMARY KEY (`id`)
);

CREATE TABLE `userlogs` (
    `id` int NOT NULL AUTO_INCREMENT,
    `configsid` int NULL DEFAULT '0',
    `timecreated` datetime NULL,
    `userdetailsid` int NULL DEFAULT '0',
    `email` varchar(45) NOT NULL,
    `logtype` varchar(45) NULL,
    `details` tinytext NULL,
    `nickname` tinytext NULL,
    CONSTRAINT `PK_userlogs` PRIMARY KEY (`id`)
);

CREATE TABLE `versions` (
    `id` int NOT NULL AUTO_INCREMENT,
    `versionno` decimal(10,2) NULL,
    `timeversion` datetime NULL,
    `details` varchar(1000) NULL,
    `configsid` int NULL DEFAULT '1',
    CONSTRAINT `PK_versions` PRIMARY KEY (`id`)
);

CREATE VIEW `v_abouts` AS
SELECT `id`, `accountname`, `aboutclub`, `aboutmustard`, `aboutapp` FROM `configs` WHERE `timedeleted` IS NULL;

CREATE VIEW `v_nicknames` AS
SELECT `id`, `configsid`, `nickname` FROM `userdetails` WHERE `timedeleted` IS NULL;

CREATE VIEW `v_events` AS
SELECT * FROM `events` WHERE `timedeleted` IS NULL;

CREATE VIEW `v_sponsors` AS
SELECT * FROM `sponsors` WHERE `timedeleted` IS NULL;

CREATE VIEW `v_eventattendees` AS
SELECT a.`id`, a.`configsid`, a.`eventid`, a.`userdetailsid`, a.`option`, a.`timeupdated`, u.`nickname`, e.`headline`, e.`timeeventfrom`,
       CONCAT(DATE_FORMAT(e.`timeeventfrom`, '%d/%m/%Y'), ' ', e.`headline`) AS `eventtitle`
FROM `eventattendees` a JOIN `events` e ON e.`id` = a.`eventid` LEFT JOIN `userdetails` u ON u.`id` = a.`userdetailsid`
WHERE e.`timedeleted` IS NULL;

CREATE VIEW `v_feedbacks` AS
SELECT f.`id` AS `feedbackid`, f.`configsid`, f.`timecreated`, f.`createdbyuserid`, f.`details`, u.`email`, u.`nickname`
FROM `feedbacks` f LEFT JOIN `userdetails` u ON u.`id` = f.`createdbyuserid`;

CREATE VIEW `v_userlogs` AS
SELECT l.`id`, l.`configsid`, l.`timecreated`, l.`userdetailsid`, l.`email`, l.`logtype`, l.`details`, COALESCE(u.`nickname`, 'Unknown') AS `nickname`
FROM `userlogs` l LEFT JOIN `userdetails` u ON u.`id` = l.`userdetailsid`;

-- upcoming events
CREATE VIEW `v_homepageevents` AS
SELECT `id`, `configsid`, `timeeventfrom`, `timeeventto`, `headline`, `host`, `details`, `location`, `postcode`, `websiteinfo`, `websitetickets`,
       `facebook`, `isclubstand`, `promocode`, `timecreated`, `createdbyuserid`, `createdbypcname`, `timeupdated`, `updatedbyuserid`,
       `updatedbypcname`, `timedeleted`, `deletedbyuserid`, `deletedbypcname`
FROM `events` WHERE `timedeleted` IS NULL AND COALESCE(`timeeventto`, `timeeventfrom`) >= CURDATE();

-- one sponsor a day, in turn
CREATE VIEW `v_homepagesponsors` AS
SELECT `id`, `configsid`, `businessname`, `businessdetails`, `headline`, `website`, `email`, `telno`, `promocode`, `address`, `offers`,
       `facebook`, `instagram`, `timecreated`, `createdbyuserid`, `createdbypcname`, `timeupdated`, `updatedbyuserid`, `updatedbypcname`,
       `timedeleted`, `deletedbyuserid`, `deletedbypcname`
FROM (SELECT s.*, ROW_NUMBER() OVER (PARTITION BY s.`configsid` ORDER BY s.`id`) - 1 AS `rn`, COUNT(*) OVER (PARTITION BY s.`configsid`) AS `cnt`
      FROM `sponsors` s WHERE s.`timedeleted` IS NULL) x
WHERE x.`rn` = TO_DAYS(CURDATE()) MOD x.`cnt`;

-- an event's host shows as businessname
CREATE VIEW `v_homepage` AS
SELECT 'EVENTS' AS `recordtype`, `id`, `configsid`, `timeeventfrom`, `timeeventto`, `headline`, `host` AS `businessname`, `details`, `location`,
       `postcode`, `websiteinfo`, `websitetickets`, `facebook`, '' AS `instagram`, CAST(`isclubstand` AS SIGNED) AS `isclubstand`, `promocode`
FROM `v_homepageevents`
UNION ALL
SELECT 'SPONSORS', `id`, `configsid`, NULL, NULL, `headline`, `businessname`, `businessdetails`, `address`,
       '', `website`, '', `facebook`, `instagram`, 0, `promocode`
FROM `v_homepagesponsors`;

INSERT INTO `configs` (`id`, `accountname`, `aboutclub`, `aboutapp`) VALUES (1, 'Stealth Car Community', 'The Stealth car club.', 'The Stealth club app.');

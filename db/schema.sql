-- Schema of the site's database (PostgreSQL), with the rows the pages need to open.
CREATE TABLE users (UserID serial PRIMARY KEY, NickName varchar(50) NOT NULL, Email varchar(100));
CREATE TABLE category (CategoryID serial PRIMARY KEY, CategoryName varchar(50) NOT NULL);
CREATE TABLE location (CityID int PRIMARY KEY, Name varchar(100) NOT NULL);
CREATE TABLE project (
    ProjectID serial PRIMARY KEY,
    ProjectName varchar(100) NOT NULL,
    UserID int NOT NULL REFERENCES users,
    CategoryID int NOT NULL REFERENCES category,
    CityCode int REFERENCES location,
    Editor varchar(50),
    CreationCode varchar(50),
    Status varchar(20) NOT NULL,
    RecommendCategory varchar(50),
    Goal numeric(18,2) NOT NULL,
    DueDate timestamp,
    Description text, DetailDesc text, VideoCode text, ADContent text, ADPhoto text, BackEmail text, CancelEmail text
);
CREATE TABLE projectreward (RewardID serial PRIMARY KEY, ProjectID int NOT NULL REFERENCES project, Amount numeric(18,2) NOT NULL, Description text, Quantity int NOT NULL);
-- RewardID 0: a back with no reward
CREATE TABLE projectback (BackID serial PRIMARY KEY, ProjectID int NOT NULL REFERENCES project, RewardID int NOT NULL DEFAULT 0, UserID int REFERENCES users, Amount numeric(18,2) NOT NULL);
CREATE TABLE projectfaq (ProjectID int NOT NULL REFERENCES project, Sequnce int NOT NULL, QuestionTitle text, Answer text, LastUpdate timestamp, PRIMARY KEY (ProjectID, Sequnce));
CREATE TABLE projectadphoto (PhotoID serial PRIMARY KEY, ProjectID int NOT NULL REFERENCES project, Addr varchar(255) NOT NULL);
CREATE TABLE projectproposal (ProposalID serial PRIMARY KEY, UserID int NOT NULL REFERENCES users, Status varchar(20) NOT NULL);
CREATE TABLE projectcreationcode (CreateCode varchar(50) PRIMARY KEY, UserID int REFERENCES users, IsUsed int NOT NULL DEFAULT 0, ExpiredDate timestamp NOT NULL);
CREATE TABLE pagemaintenance (PageKey varchar(100) PRIMARY KEY, Content text);
CREATE TABLE company (CompanyID serial PRIMARY KEY, CompanyName varchar(100) NOT NULL, Description text, Recommended int NOT NULL DEFAULT 0);
CREATE TABLE message (MessageID serial PRIMARY KEY, Content text, CreatedBy varchar(50), CreatedTime timestamp, FromUserID int, ToUserID int, MsgCategory varchar(20), Status varchar(20), ProjectID int);
CREATE TABLE projectupdate (UpdateID serial PRIMARY KEY, ProjectID int NOT NULL REFERENCES project, Sequnce int NOT NULL, UpdateTitle varchar(200), UpdateContent text, OnlyBacker boolean NOT NULL, UpdateTime timestamp);
CREATE TABLE active (ActiveID serial PRIMARY KEY, ActiveTypeId int, OccurDate timestamp, ProjectID int, UpdateID int, UserID int);
CREATE TABLE projectnoticesubscribe (ProjectID int NOT NULL REFERENCES project, UserID int NOT NULL REFERENCES users, PRIMARY KEY (ProjectID, UserID));
CREATE TABLE projectnoticeinfo (NoticeID serial PRIMARY KEY, ProjectUpdateID int, UserID int, Status varchar(20), CreatedTime timestamp);

INSERT INTO pagemaintenance VALUES
('PROJECT_CREATE_EDIT_DESCRIPTION_FAQ', '用简短的话说明项目是什么、为什么值得支持。'),
('PROJECT_CREATE_EDIT_REWARD_FAQ', '为每个支持金额设置回报，说明内容和数量。'),
('PROJECT_CREATE_EDIT_EMAIL_FAQ', '支持者支持或取消支持时会收到这里的邮件内容。'),
('PROJECT_CREATE_EDIT_FAQ_FAQ', '列出支持者常问的问题和回答，按顺序显示。'),
('PROJECT_CREATE_EDIT_AD_FAQ', '推广文字和图片会显示在项目工具页。');

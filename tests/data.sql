-- The tests' data: loaded before each test (and by hand to try the pages, see README.md).
TRUNCATE users, category, location, project, projectreward, projectback, projectfaq, projectadphoto, projectproposal,
    projectcreationcode, company, message, projectupdate, active, projectnoticesubscribe, projectnoticeinfo RESTART IDENTITY CASCADE;
INSERT INTO users (NickName, Email) VALUES ('alice', 'alice@example.com'), ('bob', 'bob@example.com'),
    ('carol', 'carol@example.com'), ('dave', 'dave@example.com'), ('erin', 'erin@example.com');
INSERT INTO category (CategoryName) VALUES ('科技'), ('艺术');
INSERT INTO location VALUES (755, '广东 深圳'), (10, '北京');
INSERT INTO project (ProjectName, UserID, CategoryID, CityCode, Editor, CreationCode, Status, RecommendCategory, Goal, DueDate,
    Description, DetailDesc, VideoCode, ADContent, ADPhoto, BackEmail, CancelEmail) VALUES
('Smart Pot', 1, 1, 755, 'editor-li', 'C1', 'Published', 'ShareProject', 1000, now() + interval '10 days 1 hour',
    'A pot that waters itself', 'Detail of the pot', 'video-1', 'Back the pot', 'ad/forward.jpg', 'Thanks for backing', 'Sorry to see you go'),
('Project 2', 1, 1, 10, 'editor-li', 'C2', 'Published', 'ShareProject', 500, now() + interval '20 days', 'Two', '', '', '', '', '', ''),
('Project 3', 1, 1, 10, 'editor-li', 'C3', 'Published', 'ShareProject', 500, now() + interval '20 days', 'Three', '', '', '', '', '', ''),
('Project 4', 1, 1, 10, 'editor-li', 'C4', 'Published', 'ShareProject', 500, now() + interval '20 days', 'Four', '', '', '', '', '', ''),
('Project 5', 1, 1, 10, 'editor-li', 'C5', 'Published', 'ShareProject', 500, now() + interval '20 days', 'Five', '', '', '', '', '', ''),
('Project 6', 1, 2, 10, 'editor-li', 'C6', 'Published', NULL, 500, now() + interval '20 days', 'Six', '', '', '', '', '', '');
INSERT INTO projectreward (ProjectID, Amount, Description, Quantity) VALUES (1, 600, 'T-shirt', 10), (1, 100, 'Thank-you card', 50),
    (1, 50, 'A long reward text that goes on and on about the postcard, the sticker and the signed letter', 5);
INSERT INTO projectback (ProjectID, RewardID, UserID, Amount) VALUES (1, 1, 2, 600), (1, 0, 3, 500), (1, 3, 2, 50);
INSERT INTO projectfaq VALUES (1, 1, 'Q1', 'A1', now()), (1, 2, 'Q2', 'A2', now());
INSERT INTO projectadphoto (ProjectID, Addr) VALUES (1, 'ad/1.jpg'), (1, 'ad/2.jpg');
INSERT INTO projectproposal (UserID, Status) VALUES (4, 'UnChecked');
INSERT INTO projectcreationcode VALUES ('GOOD', NULL, 0, now() + interval '30 days'), ('USED', NULL, 1, now() + interval '30 days'),
    ('OLD', NULL, 0, now() - interval '1 day'), ('ERIN', 5, 0, now() + interval '30 days');
INSERT INTO company (CompanyName, Description, Recommended) VALUES ('Acme', 'Tools', 1), ('Globex', 'Energy', 1),
    ('Initech', 'Software', 1), ('Hooli', 'Search', 0);
INSERT INTO projectupdate (ProjectID, Sequnce, UpdateTitle, UpdateContent, OnlyBacker, UpdateTime) VALUES (1, 1, 'First update', 'We started', false, now());
INSERT INTO projectnoticesubscribe VALUES (1, 2), (1, 3);

CREATE TABLE [dbo].[Colour] ([ID] int PRIMARY KEY, [Name] varchar(20), [Status] int);

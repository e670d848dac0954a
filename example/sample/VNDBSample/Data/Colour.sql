INSERT [dbo].[Colour] ([ID], [Name], [Status]) VALUES (1, 'Red', 1);
INSERT [dbo].[Colour] ([ID], [Name], [Status]) VALUES (2, 'Green', 2);
INSERT [dbo].[Colour] ([ID], [Name], [Status]) VALUES (3, 'Blue', 1);

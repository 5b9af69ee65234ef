-- Stand-in data: a few rows of the lists editor's table in the main database.
INSERT INTO Lists (Id, Name, LineType, SortOrder) VALUES
    (1, 'Ljubljana', 1, 0), (2, 'Center', 2, 1), (3, 'Bežigrad', 2, 2), (4, 'Šiška', 2, 3),
    (5, 'Maribor', 1, 4), (6, 'Tabor', 2, 5), (7, 'Tezno', 2, 6);

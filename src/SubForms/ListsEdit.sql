-- The lists that ListsEdit shows and reorders: group rows (LineType 1) and element rows (LineType 2).
CREATE TABLE Lists (
    Id INT NOT NULL PRIMARY KEY,
    Name VARCHAR(100) NOT NULL,
    LineType INT NOT NULL,
    SortOrder INT NOT NULL
);

-- The cost database that DBProjects reads. Users load their own rows.
CREATE DATABASE IF NOT EXISTS infraxchng_revision_3;
CREATE TABLE IF NOT EXISTS infraxchng_revision_3.tbcostdata3_niagara_1990_2015 (
    ContractID VARCHAR(50),
    Contractor VARCHAR(255),
    ItemNumber VARCHAR(50),
    Section VARCHAR(10),
    Description VARCHAR(255),
    Quantity DECIMAL(14,3),
    UnitCost DECIMAL(14,2),
    TotalCost DECIMAL(14,2)
);

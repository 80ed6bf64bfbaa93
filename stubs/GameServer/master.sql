-- The game server stand-in's master rows, loaded over src/Resources/master_schema.sql.
PRAGMA user_version = 2;
INSERT INTO civilization_m VALUES (1, 2, 'CIVILIZATION_NAME_EGYPT', 'CIVILIZATION_STARTUP_EGYPT', 'Egypt'), (2, 1, 'CIVILIZATION_NAME_GREECE', 'CIVILIZATION_STARTUP_GREECE', 'Greece'), (3, 3, 'CIVILIZATION_NAME_ROME', 'CIVILIZATION_STARTUP_ROME', 'Rome'), (4, 4, 'CIVILIZATION_NAME_CHINA', 'CIVILIZATION_STARTUP_CHINA', 'China');
INSERT INTO technology_m VALUES (1, 0, 'tech-{0}-spearman', 1, 'Spearman', 1, 1, 0, 0, 'Trains spearmen.'), (2, 1, 'tech-farming', 1, 'Farming', 5, 1, 1, 0, 'Fields give more food.'), (3, 1, 'tech-forestry', 1, 'Forestry', 5, 2, 1, 0, 'Woods give more wood.'), (4, 0, 'tech-{0}-bowman', 1, 'Bowman', 1, 2, 0, 30, 'Trains bowmen.');
INSERT INTO technology_tile_mesh_m VALUES (1, 1, 1, 1), (1, 2, 1, 2), (1, 3, 1, 3), (1, 4, 1, 4);
INSERT INTO technology_civilization_m SELECT technology_m_id, civilization_m_id FROM technology_m, civilization_m;
INSERT INTO technology_precondition_m VALUES (4, 1);
INSERT INTO technology_interior_production_m VALUES (2, 1, 100000), (3, 2, 100000);
INSERT INTO battle_soldier_m VALUES (1, 2, 1), (2, 3, 4);
INSERT INTO battle_soldier_category_m VALUES (2, 1), (3, 2);

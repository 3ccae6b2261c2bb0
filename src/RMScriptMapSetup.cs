using System.Collections.Generic;


public partial class RMScript : RandomMap
{
    void placeShipwreck()
    {
        CreateTrigger("turnOffVisionToP6", true, true);
        TriggerEffect_PlayerLOSChange(1, "False", 6);
        TriggerEffect_PlayerLOSChange(5, "False", 6);

        // Put in a small island I can place the 'shipwrecked' ship on
        createIslands (null, "shipwreckIsland", 1, 0.01f, 0.01f, 6.0f, baseMix, 0.5f, 5, 3, ElevationType.ELEVATION_NONE, 0.05f, 3, 0.05f, 0.05f, 0.05f, XMetersToFraction(20), ZMetersToFraction(585), null, null, buildTerrainSettings.eBuildAllAreas);
        createForest(null, "shipwreckIslandForest", 1, 0.005f, 0.005f, forestType, 1f, 1f, 0f, 1, 1, 0f, 0f, 0.5f, 5, XMetersToFraction(10), ZMetersToFraction(600), false, 0.0f, true);

        // And now place the ship, and some 'survivors'
        ObjectDef shipwreck = new ObjectDef("wreckedShip");
        shipwreck.SetMinDistance(0);
        shipwreck.SetMaxDistance(8);
        shipwreck.AddItem("GR_Civ_UtilityBoat", 1, 0);
        shipwreck.AddConstraint(new TerrainMaxDistanceConstraint("wreckedShipOnShore", "Land", false, 0.0f));
        shipwreck.AddConstraint(new BoxConstraint("wreckedShipAwayFromMapEdge", 0.005f, 0.005f, 0.995f, 0.995f));
        shipwreck.PlaceAtLoc(6, XMetersToFraction(25), ZMetersToFraction(540), 1);

        if (shipwreck.GetNumberUnitsPlaced() != 1)
        {
            Info("Failed to place the wrecked Ship!");
            return;
        }

        int wreckedShipID = shipwreck.GetUnitPlaced(0);

        int wreckedShipArmyID = CreateArmy(6, "wreckedShip");
        AddUnitsToArmy(6, wreckedShipArmyID, shipwreck.mID);

        // Let's put some units on it. Just some more villagers
        ObjectDef survivors = new ObjectDef("maroonedMariners");
        survivors.SetMinDistance(0);
        survivors.SetMaxDistance(25);
        survivors.AddItem("Gr_Civ_Villager", 2, 2);
        survivors.AddConstraint(new TerrainMaxDistanceConstraint("maroonedMarinersNearShore", "Water", true, 5.0f));
        survivors.AddConstraint(new ClassDistanceConstraint("maroonedMarinersAwayFromForest", mClassForest, 3.0f));
        survivors.PlaceAtLoc(6, XMetersToFraction(25), ZMetersToFraction(542), 1);

        if (survivors.GetNumberUnitsPlaced() != 2)
        {
            Info("Failed to place the marooned mariners/stranded, shipwrecked seafarers!");
            return;
        }

        int survivorsOneID = survivors.GetUnitPlaced(0);
        int survivorsTwoID = survivors.GetUnitPlaced(1);

        AddUnitsToArmy(6, wreckedShipArmyID, survivors.mID);

        //  Damage the wrecked ship
        CreateTrigger("SetWreckedShip", true, true, false);
        TriggerEffect_DamageUnitPercent(wreckedShipID, 95);

        // Ship sails towards the crashsite every 10 seconds
        int repeatShipMoveTriggerID = CreateTrigger("repeatShipMove", false, false, true);
        TriggerCondition_Timer(10.0f);
        TriggerEffect_ArmyMove(6, wreckedShipArmyID, GetTriggerLocationString(40f, 0f), "False", -1);

        int removeShipTriggerID = CreateTrigger("removeShip", false, false, true, (int)TriggerPriority.High, false, false);
        TriggerCondition_ArmyDistanceToPoint(6, wreckedShipArmyID, GetTriggerLocationString(40f, 0f), "<=", 4);
        TriggerEffect_ArmyDestroy(6, wreckedShipArmyID);
        TriggerEffect_DisableTrigger(repeatShipMoveTriggerID);

        // While we wait, let's set some things up
        int majorQuestID = VariableGet("questID", -1);
        string secondaryObjectiveName = VariableGet("tertiaryObjective", "");

        // Add an effect to when the ship leaves
        int replaceFixedShipWithMovingShip = CreateTrigger("FixedShipLeaves", false, false);
    TriggerEffect_ArmyMove(6, wreckedShipArmyID, GetTriggerLocationString(40f, 0f), "False", -1);
    TriggerEffect_QuestObjectiveComplete(majorQuestID, secondaryObjectiveName);
    TriggerEffect_FireEvent(repeatShipMoveTriggerID);
    TriggerEffect_FireEvent(removeShipTriggerID);

    // And a trigger to get the second villager to repair the ship...
    int villager2RepairsShip = CreateTrigger("Villager2Garrisons", false, false);
    TriggerEffect_UnitGarrison(survivorsTwoID, wreckedShipID, replaceFixedShipWithMovingShip);

        // When the ship is repaired, the first villager stops repairing
        CreateTrigger("ShipWasFixed");
        TriggerCondition_PercentDamaged(wreckedShipID, "==", 0); // wait for the ship to be 100% repaired
        TriggerEffect_UnitGarrison(survivorsOneID, wreckedShipID, villager2RepairsShip);
    }

    void deploySouthWestNavalPatrol (int patrolOwnerID) {
        ObjectDef southWestPatrolShips = new ObjectDef("southWestPatrol");
        southWestPatrolShips.AddItem(UtilsCH_GetCivUnitByClassAndRole(patrolOwnerID, UnitClassType.Ship, UnitRoleType.Basic, true), 6, 10.0f);
        southWestPatrolShips.AddItem(UtilsCH_GetCivUnitByClassAndRole(patrolOwnerID, UnitClassType.Ship, UnitRoleType.AntiShip, true), 2, 10.0f);
        southWestPatrolShips.SetMinDistance(0.0f);
        southWestPatrolShips.SetMaxDistance(20.0f);
        southWestPatrolShips.PlaceAtLoc(patrolOwnerID, XMetersToFraction(83), ZMetersToFraction(50), 1);

        List<Vector<float>> patrolPath = new List<Vector<float>>();
        patrolPath.Add(new Vector<float>(83, 50));
        patrolPath.Add(new Vector<float>(79, 243));
        patrolPath.Add(new Vector<float>(44, 373));
        patrolPath.Add(new Vector<float>(105, 485));
        patrolPath.Add(new Vector<float>(238, 524));
        patrolPath.Add(new Vector<float>(105, 485));
        patrolPath.Add(new Vector<float>(44, 373));
        patrolPath.Add(new Vector<float>(79, 243));

        UtilsCT_createReliablePatrol("southwestPatrolSquad", patrolOwnerID, new List<int>(){southWestPatrolShips.mID}, patrolPath, true);
    }

    // The terrain that GetTerrain picked, for the map-building helpers
    string baseMix;
    string forestType;
    string huntableType;
    string predatorType;

    // Pick the terrain of a region; the list of regions is filled on first use
    void GetTerrain(string regionName)
    {
        if (!isTerrainPickerInitalized)
        {
            terrainList.Add("Greek Inland", new TerrainData
            {
                BaseMix = "Greek Inland Grass",
                ForestType = "Greek Inland Oak Forest",
                ForestTerrainTexture = "Greek\\forestfloor21_df",
                Standard01TreeType = "TreeGreekOak",
                StragglerTreeType = "TreeGreekPine",
                HuntableType = "deer",
                PredatorType = "wolf",
                RegionType = TerrainPickerRegionType.Greek,
            });
            isTerrainPickerInitalized = true;
        }

        region = null;
        foreach (string name in terrainList.Keys)
        {
            if (NoCaseCompare(name, regionName))
                region = name;
        }
        if (region == null)
        {
            Info("GetTerrain: No terrain for region [" + regionName + "], taking the first one");
            region = new List<string>(terrainList.Keys)[0];
        }

        selectedData = terrainList[region];
        baseMix = selectedData.BaseMix;
        forestType = selectedData.ForestType;
        huntableType = selectedData.HuntableType;
        predatorType = selectedData.PredatorType;
    }

    void makeNuggetsLegendary()
    {
        areNuggetsLegendary = true;
    }

    // Nugget guardians grow with the human players' level, one tier every _gtLevelsPerTier levels.
    // Legendary nuggets get the top tier at once instead.
    void UtilsGT_Init()
    {
        if (_gtInitComplete)
            return;
        _gtInitComplete = true;

        if (areNuggetsLegendary)
        {
            CreateTrigger("GT_NuggetTier" + _gtCurrentTrackingIndex++, true, true);
            UtilsGT_AddNuggetTierEffects(_gtNuggetHp.Length - 1);
            return;
        }

        for (int tier = 0; tier < _gtNuggetHp.Length; tier++)
        {
            int level = _gtStartingPlayerLevel + tier * _gtLevelsPerTier;
            if (level > _gtMaxPlayerLevel)
                break;
            CreateTrigger("GT_NuggetTier" + _gtCurrentTrackingIndex++, true, false);
            for (int checkPlayer = 1; checkPlayer < cNumberPlayers; checkPlayer++)
            {
                if (IsPlayerHuman(checkPlayer)) // Only check human players
                    TriggerCondition_PlayerLevel(checkPlayer, ">=", level);
            }
            UtilsGT_AddNuggetTierEffects(tier);
        }
    }

    // Adds a tier's effects to the current trigger: the tier number, and the tier's hitpoints and
    // melee and ranged DPS for each guardian
    void UtilsGT_AddNuggetTierEffects(int tier)
    {
        TriggerEffect_QuestVarSet(_gtPlayerTier, tier + 1);
        foreach (string guardian in _gtNuggetGuardians)
        {
            TriggerEffect_ModifyProtounit(0, guardian, ModifyProtoUnitFields.Hitpoints, _gtNuggetHp[tier]);
            TriggerEffect_ModifyProtounit(0, guardian, ModifyProtoUnitFields.HandBonusVsBuilding, _gtNuggetMeleeDps[tier]);
            TriggerEffect_ModifyProtounit(0, guardian, ModifyProtoUnitFields.HandBonusVsAbstractInfantry, _gtNuggetMeleeDps[tier]);
            TriggerEffect_ModifyProtounit(0, guardian, ModifyProtoUnitFields.HandBonusVsAbstractArcher, _gtNuggetMeleeDps[tier]);
            TriggerEffect_ModifyProtounit(0, guardian, ModifyProtoUnitFields.HandBonusVsAbstractCavalry, _gtNuggetMeleeDps[tier]);
            TriggerEffect_ModifyProtounit(0, guardian, ModifyProtoUnitFields.RangedBonusVsBuilding, _gtNuggetRangedDps[tier]);
            TriggerEffect_ModifyProtounit(0, guardian, ModifyProtoUnitFields.RangedBonusVsAbstractInfantry, _gtNuggetRangedDps[tier]);
            TriggerEffect_ModifyProtounit(0, guardian, ModifyProtoUnitFields.RangedBonusVsAbstractArcher, _gtNuggetRangedDps[tier]);
            TriggerEffect_ModifyProtounit(0, guardian, ModifyProtoUnitFields.RangedBonusVsAbstractCavalry, _gtNuggetRangedDps[tier]);
        }
    }

    public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();
    public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();

    Class playerGroupingClass = new Class("player Grouping");

    // An instruction-wide string for providing popping text for a resource event
    string m_PopupTextResourceBonus = "{61954}";

    // Variables for tracking trigger indexes for instructions...
    int m_CurrentCTTriggerIndex = 1001;
    int m_CurrentCHTriggerIndex = 1001;

    // Constants for Tech Status
    int m_TechStatusActive = 2;
    int m_TechStatusObtainable = 1;


    int[] m_TechData_Start = new int[]{
        74,     // <tech name="ClassicalAge" type="Main" intendedCivs="Commonwealth,Pirates" /> 
        113,    // <tech name="HoplitePhalanxs" type="Main" intendedCivs="Commonwealth" />
        780,    // <tech name="Rage" type="Main" intendedCivs="Pirates" />
        833,    // <tech name="WildBoarFerocity" type="Main" intendedCivs="Pirates" />
        1916,   // <tech name="LowlandCavalrySpearsAge1" type="Main" intendedCivs="Pirates" />
        1420,   // <tech name="DartLaunchersAge1" type="Main" intendedCivs="Pirates" />
        1576,   // <tech name="SiegeUnitsDevastatingCannonsAge1" type="Main" intendedCivs="Pirates" />
        2364    // <tech name="MerchantingAge1" type="Main" intendedCivs="Pirates" />
    };

    int[,] m_TechData_Age = new int[,]{
        {0,1,2},                // <tech name="ClassicalAge" type="Main" intendedCivs="Commonwealth" />
        {110,111,112},          // <tech name="HoplitePhalanxs" type="Main" intendedCivs="Commonwealth" />
        {773,774,775},          // <tech name="Rage" type="Main" intendedCivs="Pirates" />
        {830,831,832},          // <tech name="WildBoarFerocity" type="Main" intendedCivs="Pirates" />
        {1917, 1918, 1919},     // <tech name="LowlandCavalrySpearsAge1" type="Main" intendedCivs="Pirates" />
        {1483, 1418, 1419},     // <tech name="DartLaunchersAge1" type="Main" intendedCivs="Pirates" />
        {1573, 1574, 1575},     // <tech name="SiegeUnitsDevastatingCannonsAge1" type="Main" intendedCivs="Pirates" />
        {2365, 2366, 2367}      // <tech name="MerchantingAge1" type="Main" intendedCivs="Pirates" />
    };

    int[,] m_TechData_ChampionAge = new int[,]{
        {0,1498,1179},   // <tech name="ClassicalAge" type="Main" intendedCivs="Commonwealth" />
        {110,111,112},   // <tech name="HoplitePhalanxs" type="Main" intendedCivs="Commonwealth" />
        {1777,1499,1181},   // <tech name="Rage" type="Main" intendedCivs="Pirates" />
        {1757,1500,1180},   // <tech name="WildBoarFerocity" type="Main" intendedCivs="Pirates" />
        {1917,1992,1993},   // <tech name="LowlandCavalrySpearsAge1" type="Main" intendedCivs="Pirates" />
        {1483,1501,1505},   // <tech name="DartLaunchersAge1" type="Main" intendedCivs="Pirates" />
        {1744,1646,1648},   // <tech name="SiegeUnitsDevastatingCannonsAge1" type="Main" intendedCivs="Pirates" />
        {2365,2467,2468},   // <tech name="MerchantingAge1" type="Main" intendedCivs="Pirates" />
    };

    // A null version so we ignore techs for specified age upgrade
    int[,] m_TechData_DummyAge = new int[,]{
        {-1,-1,-1},             // Co Dummy Age 1
        {442,443,444},          // Areaan Hop
        {-1,-1,-1},             // Pi Dummy Age 1
        {-1,-1,-1},             // Pi Dummy Age 2
        {-1,-1,-1},             // Pi Dummy Age 3
        {1484,-1,-1},           // Pi Dummy Age 4
        {-1,-1,-1},             // Pi Dummy Age 5
        {-1,-1,-1},             // Pi Dummy Age 6
    };


    private readonly int _gtLevelsPerTier = 5;
    private readonly int _gtStartingPlayerLevel = 20;
    private readonly int _gtMaxPlayerLevel = 40;
    int _gtCurrentTrackingIndex = 1001;
    private readonly string _gtPlayerTier = "GT_PlayerTier";
    private readonly float[] _gtNuggetHp = new float[]{150.0f, 180.0f, 225.0f, 450.0f, 700.0f};
    private readonly float[] _gtNuggetMeleeDps =  new float[]{0.18f, 0.18f, 0.27f, 0.55f, 0.70f};
    private readonly float[] _gtNuggetRangedDps = new float[]{0.15f, 0.15f, 0.27f, 0.55f, 0.70f};
    // The nugget guardians, the ones ModifyGuardians names
    private readonly string[] _gtNuggetGuardians = new string[]{"Nugget_Npc_RaiderChief", "Nugget_Npc_Hippikon", "Nugget_Npc_GuardWolf", "Nugget_Npc_BanditArcher", "Nugget_Npc_BadariSlinger"};
}

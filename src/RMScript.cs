/*
 * Builds one quest area per eligible player and places externally listed objects and groupings
 * into named map areas. CreatePlayerAreas names each area "Player" plus a running counter and
 * marks that name for placement at the area's location. PlaceExternalObjects reads the external
 * object table entry by entry and turns each "proto" entry into an ObjectDef and each "group"
 * entry into a Grouping. Two dictionaries keyed by area name carry per-area constraints and
 * center-placement flags into that pass, so they must be filled before it runs. The pass returns
 * every definition it created, keyed by name.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
  private bool isMapSkirmish;
  private bool isTerrainPickerInitalized;
  private TerrainData selectedData;
  private string region;
  private string questMapSize;
  private int m_NextNuggetIndex;
  private bool areNuggetsLegendary;
  private bool m_TODStarted;
  private static Dictionary<string, int> dTechList;
  private int m_TechStatusInactive;
  private static string[] m_CivPrefixArray;
  private static string[] m_CivNameArray;
  private static Dictionary<string, int> m_COMMON_UNITS;
  private static Dictionary<string, int>[] m_CUSTOM_UNITS;
  private static List<FactoryTechInfo>[] m_MILITARY_FACTORIES;
  private static List<UnitTechInfo>[] m_MILITARY_UNITS;
  private static string[,] m_SKIRMISH_GUARD_UNITS;
  private static string[] m_SKIRMISH_HIGH_RESOURCES_UNIT;
  private static string[] m_CONVERTING_PRIEST_UNITS;
  private static string[] m_CUSTOM_SURVIVAL_UNIT;
  private static string[] m_CUSTOM_SIEGE_BUILDING;
  private static string[] m_CUSTOM_SIEGE_UNIT;
  private static List<Dictionary<string, int>> m_NODE_CAPTURE_UNITS;
  private static string[] m_WALL_UNITS;
  private static List<MiscTechInfo>[] m_MISC_TECH;
  private static Dictionary<string, List<int>> dAdvisorList;
  private static List<MilestoneTechInfo>[] m_MILESTONE_TECH;

  private bool _gtInitComplete;
  private bool _gtPreInitComplete;

  /// <summary>
  /// Five starting-resource tiers, from very low to very high, each with a food, wood, gold and
  /// stone amount; stone is 0 in every tier.
  /// </summary>
  private const float cVeryLowFoodCount = 50f;
  private const float cVeryLowWoodCount = 50f;
  private const float cVeryLowGoldCount = 50f;
  private const float cVeryLowStoneCount = 0f;
  private const float cLowFoodCount = 75f;
  private const float cLowWoodCount = 100f;
  private const float cLowGoldCount = 50f;
  private const float cLowStoneCount = 0f;
  private const float cStandardFoodCount = 200f;
  private const float cStandardWoodCount = 200f;
  private const float cStandardGoldCount = 150f;
  private const float cStandardStoneCount = 0f;
  private const float cHighFoodCount = 600f;
  private const float cHighWoodCount = 800f;
  private const float cHighGoldCount = 600f;
  private const float cHighStoneCount = 0f;
  private const float cVeryHighFoodCount = 1200f;
  private const float cVeryHighWoodCount = 1200f;
  private const float cVeryHighGoldCount = 1200f;
  private const float cVeryHighStoneCount = 0f;
  private const float cAvoidAllDist = 2f;
  private const float cAvoidWaterDist = 10f;
  private const float cBigForestAvoidWaterDist = 25f;
  private const float cOuterForestAvoidWaterDist = 70f;
  private const float cAvoidLandDist = 3f;
  private const float cAvoidCliffDist = 30f;
  private const float cForestAvoidCliffDist = 25f;
  private const float cOasisForestPlayerGroupingDist = 30f;
  private const float cQuestTargetFarDist = 30f;
  private const float cCliffPlayerGroupingDist = 50f;
  private const float cPlayerGroupingDist = 5f;
  private const float cMediumPlayerDist = 25f;
  private const float cMinePlayerDist = 45f;
  private const float cForestVsResourcesDist = 4f;
  private const float cCliffVsCliffDist = 15f;
  private const float cCliffVsForestDist = 50f;
  private const float cOuterForestVsForestDist = 50f;
  private const float cDeerVsGoldDist = 5f;
  private const float cDeerVsGoldBufferDist = 10f;
  private const float cDeerVsStoneDist = 5f;
  private const float cDeerVsStoneBufferDist = 10f;
  private const float cDeerVsTreeDist = 6f;
  private const float cDeerVsTreeBufferDist = 10f;
  private const float cLakeVsLakeDist = 40f;
  private const float cBerryVsBerryDist = 40f;
  private const float cFishNearShoreDist = 6f;
  private const float cFarPlayerGroupingDist = 30f;
  private const float cMinesAvoidPlayers = 30f;
  private const float cMinesAvoidPlayersMapFactor = 5f;
  private const float cAvoidForestDist = 5f;
  private const float cAvoidHillDist = 35f;
  private const float cBerryVsForestDist = 10f;
  private const float cBigForestVsBigForestDist = 100f;
  private const float cCliffAvoidWaterDist = 70f;
  private const float cDangerousVsDangerousDist = 60f;
  private const float cDangerousVsForestDist = 10f;
  private const float cDeerPlayerGroupingConstraint = 30f;
  private const float cDeerVsDeerDist = 40f;
  private const float cFarPlayerConstraintDist = 60f;
  private const float cFishVsFishDist = 16f;
  private const float cForestAvoidWaterDist = 0f;
  private const float cForestPlayerGroupingConstraintDist = 60f;
  private const float cForestVsForestDist = 50f;
  private const float cGoldVsGoldDist = 75f;
  private const float cPlayerConstraintDist = 30f;
  private const float cPredatorVsForestDist = 10f;
  private const float cPredatorVsPredatorDist = 80f;
  private const float cQuestTargetConstraintDist = 5f;
  private const float cShortAvoidCliffDist = 2f;
  private const float cStoneVsStoneDist = 75f;
  private Class mClassPlayer;
  private Class mClassCliff;
  private Class mClassForest;
  private Class mQuestTargetClass;
  private Class mClassHill;
  private Class mClassIsland;
  private Class mClassLake;
  private Class mClassMineCluster;
  private Class mClassSpawner;
  private Class mClassPath;
  private Class mClassDangerousAndHerdable;
  private Constraint mAvoidAll;
  private Constraint mAvoidWater;
  private Constraint mCliffAvoidWater;
  private Constraint mForestAvoidWater;
  private Constraint mOuterForestAvoidWater;
  private Constraint mAvoidLand;
  private Constraint mAvoidCliff;
  private Constraint mShortAvoidCliff;
  private Constraint mPlayerConstraint;
  private Constraint mQuestTargetConstraint;
  private Constraint mQuestTargetConstraintFar;
  private Constraint mCliffPlayerGroupingConstraint;
  private Constraint mForestPlayerGroupingConstraint;
  private Constraint mOasisForestPlayerGroupingConstraint;
  private Constraint mFarPlayerConstraint;
  private Constraint mMediumPlayerConstraint;
  private Constraint mForestVsResources;
  private Constraint mLakeVsLake;
  private Constraint mCliffVsForest;
  private Constraint mOuterForestVsForest;
  private Constraint mForestVsForest;
  private Constraint mBigForestVsBigForest;
  private Constraint mGoldVsGold;
  private Constraint mStoneVsStone;
  private Constraint mAvoidHills;
  private Constraint mDeerVsDeer;
  private Constraint mDeerVsGold;
  private Constraint mDeerVsStone;
  private Constraint mDeerVsTree;
  private Constraint mBerryVsBerry;
  private Constraint mBerryVsForest;
  private Constraint mPredatorVsPredator;
  private Constraint mPredatorVsForest;
  private Constraint mDangerousVsDangerous;
  private Constraint mDangerousVsForest;
  private Constraint mFishVsFish;
  private Constraint mFishNearShore;
  private Constraint mFishAvoidEdgeOfMap;
  private Constraint mAvoidForest;
  private Constraint mInsideOasis;
  private Constraint mDeerPlayerGroupingConstraint;
  private Constraint mCliffVscliff;
  private Constraint mForestAvoidCliff;
  private Constraint mBigForestAvoidWater;
  private Constraint mInsideCanyon;
  private Constraint mMinePlayerGroupingConstraint;
  private Constraint mMinesAvoidPlayers;
  private Area mForest;
  private Area mBigCliff;
  /// <summary>
  /// Constraints keyed by area name, which PlaceExternalObjects attaches to every placed proto or
  /// group in that area; a missing key means no extra constraints.
  /// </summary>
  private Dictionary<string, List<Constraint>> mQuestTargetConstraints = new Dictionary<string, List<Constraint>>();
  /// <summary>
  /// Center-placement flags keyed by area name, read only when an external entry does not already
  /// force center placement; CreatePlayerAreas sets each "PlayerN" name to true.
  /// </summary>
  private Dictionary<string, bool> mQuestTargetPlaceAtCenter = new Dictionary<string, bool>();

  /// <summary>
  /// Places the external objects of the named area at the area's location instead of scattering
  /// them in it.
  /// </summary>
  private void SetQuestTargetPlaceAtCenter(string areaName, bool placeAtCenter)
  {
    // The indexer overwrites any earlier value, so the last call for a name wins and repeated
    // names do not throw.
    this.mQuestTargetPlaceAtCenter[areaName] = placeAtCenter;
  }

  private ExternalObjectSet PlaceExternalObjects(Class questTargetClass, float clusterDistance)
  {
    // The struct starts from default, and both dictionaries are created up front, so the result
    // holds empty lists rather than nulls when no entry qualifies.
    ExternalObjectSet externalObjectSet = default(ExternalObjectSet);
    externalObjectSet.ObjectList = new Dictionary<string, ObjectDef>();
    externalObjectSet.GroupingList = new Dictionary<string, Grouping>();
    // An entry is skipped without notice if its area name is not found, its team is negative, or
    // its data string is empty.
    for (int index = 0; index < this.cNumberExternalObjects; ++index)
    {
      string areaName = RandomMap.ExternObjGetArea(index);
      Area area = RandomMap.FindArea(areaName);
      if (area != null)
      {
        int team = RandomMap.ExternObjGetTeam(index);
        if (team >= 0)
        {
          string data = RandomMap.ExternObjGetData(index);
          if (data != "")
          {
            List<Constraint> constraintList = null;
            // TryGetValue leaves constraintList null for unknown areas, and the later null checks
            // then skip attaching constraints.
            this.mQuestTargetConstraints.TryGetValue(areaName, out constraintList);
            bool placeAtCenter = RandomMap.ExternObjGetForceToCenter(index);
            // The entry's own force flag takes priority, and the area flag can only switch center
            // placement on. For example, an entry with false in area "Player1" registered as true
            // places at the location. An entry with true never consults the dictionary.
            if (!placeAtCenter)
              this.mQuestTargetPlaceAtCenter.TryGetValue(areaName, out placeAtCenter);
            string type = RandomMap.ExternObjGetType(index);
            string name = RandomMap.ExternObjGetName(index);
            // Types other than "proto" and "group" create nothing.
            if (type == "proto")
            {
              ObjectDef objectDef = new ObjectDef(name);
              // The definition is stored before the count check, so zero-count entries still
              // appear in the result. Dictionary.Add throws if two entries share a name.
              externalObjectSet.ObjectList.Add(name, objectDef);
              int count = RandomMap.ExternObjGetCount(index);
              if (count > 0)
              {
                if (RandomMap.ExternObjGetUseQuestTargetIndicator(index))
                  objectDef.SetQuestTargetIndicator("Effects\\GamePlay\\Highlight\\Highlight.xml");
                // If AddItem returns false, the definition stays in the returned list but gets no
                // class or constraints and is never placed.
                if (objectDef.AddItem(data, 1, clusterDistance))
                {
                  if (questTargetClass != null)
                    objectDef.AddToClass(questTargetClass);
                  if (constraintList != null)
                  {
                    foreach (Constraint constraint in constraintList)
                      objectDef.AddConstraint(constraint);
                  }
                  // At-location placement puts all count items at the area's location; otherwise
                  // they are spread within the area for the given team.
                  if (placeAtCenter)
                    objectDef.PlaceAtAreaLoc(team, area, count);
                  else
                    objectDef.PlaceInArea(team, area, count);
                }
              }
            }
            else if (type == "group")
            {
              Grouping grouping = new Grouping(name, data);
              // Groupings from this table are allowed to place off the map.
              grouping.SetGroupingPlaceOffMapOK(true);
              externalObjectSet.GroupingList.Add(name, grouping);
              int count = RandomMap.ExternObjGetCount(index);
              if (count > 0)
              {
                if (questTargetClass != null)
                  grouping.AddToClass(questTargetClass);
                // Rotation type and whether unit orientations rotate come from the external entry,
                // not from the area.
                grouping.SetRotationType(RandomMap.ExternObjGetGroupingRotationType(index));
                grouping.SetRotateUnitOrientations(RandomMap.ExternObjGetGroupingRotateUnitOrientations(index));
                if (constraintList != null)
                {
                  foreach (Constraint constraint in constraintList)
                    grouping.AddConstraint(constraint);
                }
                if (placeAtCenter)
                  grouping.PlaceAtAreaLoc(team, area, count);
                else
                  grouping.PlaceInArea(team, area, count);
              }
            }
          }
        }
      }
    }
    return externalObjectSet;
  }

  /// <summary>
  /// Player indices run from 1 up to cNumberPlayers minus 1, so index 0 never gets an area. When
  /// ignoreAI is true, only human players get areas. Spectators are always skipped. Names use a
  /// separate counter, so skipped players leave no gaps. For example, if player 1 is AI and players
  /// 2 and 3 are human, ignoreAI true gives Player1 to player 2 and Player2 to player 3.
  /// </summary>
  private void CreatePlayerAreas(Class playerAreaClass, int tiles, bool debug, bool ignoreAI)
  {
    int areaNumber = 1;
    // The tile count is converted once to a map fraction. It is used as both minimum and maximum
    // size, so every area targets the same size.
    float size = RandomMap.AreaTilesToFraction(tiles);
    for (int player = 1; player < this.cNumberPlayers; ++player)
    {
      if (!ignoreAI || RandomMap.IsPlayerHuman(player))
      {
        if (!RandomMap.IsPlayerSpectator(player))
        {
          Area area = new Area("Player" + areaNumber);
          area.SetAsPlayersArea(player);
          area.SetSize(size, size);
          area.AddToClass(playerAreaClass);
          // Full coherence with exactly one blob keeps each player's area a single piece centred
          // on the player's start location.
          area.SetCoherence(1f);
          // Debug mode paints the area with a fixed terrain so its extent can be seen on the map.
          if (debug)
            area.SetTerrainType("greek\\citytile01_df");
          area.SetMinBlobs(1);
          area.SetMaxBlobs(1);
          area.SetToPlayerLoc(player);
          // Build failures produce no warning, so an area that cannot fit fails quietly.
          area.SetWarnFailure(false);
          area.SetQuest(true);
          area.Build();
          // Registering the name after Build makes external objects assigned to this area go to
          // its location, unless the entry already forces that.
          this.SetQuestTargetPlaceAtCenter("Player" + areaNumber, true);
          ++areaNumber;
        }
      }
    }
  }

  /// <summary>
  /// Shorter overload that excludes AI players by passing ignoreAI as true.
  /// </summary>
  private void CreatePlayerAreas(Class playerAreaClass, int tiles, bool debug)
  {
    this.CreatePlayerAreas(playerAreaClass, tiles, debug, true);
  }

  /// <summary>
  /// Shortest overload with debug off and AI players excluded.
  /// </summary>
  private void CreatePlayerAreas(Class playerAreaClass, int tiles)
  {
    this.CreatePlayerAreas(playerAreaClass, tiles, false);
  }
}

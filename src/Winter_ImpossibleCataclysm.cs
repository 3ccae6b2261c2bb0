/*
 * Declares the data types that the RMScript random map code shares: small enums for build,
 * time-of-day, trigger and unit settings, plain structs for terrain, tech and animal data, and
 * hunting areas that place a herd with decorations. A hunting area is set up in its constructor,
 * which creates the area, two constraints tied to it and the herd definition, and then picks a
 * texture and decorations from a region name. AddInsideDecoration and AddEdgeDecoration only queue
 * object definitions. Place must come last: it builds the area first, then places the herd and
 * each queued decoration into it. InfluenceSegment gives points along a segment between two
 * fractional map positions.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap
{

//////////////////////////////////////////////////////////////////////////
// Stuff you must not change, or else the whole thing breaks down.
//////////////////////////////////////////////////////////////////////////
private enum buildTerrainSettings
{
	eDontBuild = 0,
	eBuildIndividual = 1,
	eBuildAllAreas = 2,
	/// <summary>
	/// Its value equals the count of the three members before it, so any member added ahead of it
	/// has to raise this number as well.
	/// </summary>
	eNumBuildTerrainTypes = 3,
}

public enum timeOfDay
{
	eTimeOfDayMorning = 0,
	eTimeOfDayNoon = 1,
	eTimeOfDayAfternoon = 2,
	eTimeOfDayEvening = 3,
	/// <summary>
	/// Random sits after the four fixed times, and eNumTimesOfDay counts all five members before
	/// it, Random included.
	/// </summary>
	eTimeOfDayRandom = 4,
	eNumTimesOfDay = 5,
};

/// <summary>
/// The priorities that the trigger calls pass, as ints.
/// </summary>
public enum TriggerPriority
{
	/// <summary>
	/// Callers pass this member as an int, so 4 is the value that reaches them and changing it
	/// changes the priority passed.
	/// </summary>
	High = 4,
};

public enum TriggerRunMode
{
	OnlyOnce,
};

/// <summary>
/// Which id UtilsCT_spawnAndReliablyMove returns.
/// </summary>
public enum SpawnAndReliablyMoveReturn
{
	/// <summary>
	/// No explicit values, so Army is 0, SpawnTrigger 1 and RepeatMoveTrigger 2; reordering changes
	/// which id these numbers select.
	/// </summary>
	Army,
	SpawnTrigger,
	RepeatMoveTrigger,
};

// storage for external object defs, so groupings can contain objects from other files
private struct ExternalObjectSet
{
	public Dictionary<string, ObjectDef> ObjectList;
	public Dictionary<string, Grouping> GroupingList;

	/// <summary>
	/// Stores the two dictionary references as given, so later changes through either reference are
	/// seen by both holders.
	/// </summary>
	public ExternalObjectSet(Dictionary<string, ObjectDef> objectList, Dictionary<string, Grouping> groupingList)
	{
		ObjectList = objectList;
		GroupingList = groupingList;
	}
}

public struct AnimalCollective
{
	public struct AnimalData
	{
		public string Protounit;
		public int SuggestedNumber;
		public List<string> ExcludeList;
	}

	public List<AnimalData> Predators;
	public List<AnimalData> Dangerous;
	public List<AnimalData> Herdables;
	public List<AnimalData> Huntables;

	/// <summary>
	/// Draws a random index with RandInt over 0 to Count - 1 and keeps drawing until the entry's
	/// ExcludeList is null or does not contain regionName. List.Contains uses ordinal string
	/// equality, so "greek inland" does not match an exclude entry of "Greek Inland". The loop only
	/// exits on such a pick, so callers need at least one entry that allows the region.
	/// </summary>
	public AnimalData GetRandomAnimalData(List<AnimalData> dataList, string regionName)
	{
		bool match = false;
		// This initial value is always replaced inside the loop before it is returned.
		AnimalData data = new AnimalData();

		// Continue picking until you find a region match
		do
		{
			int animalIndex = RandInt(0, dataList.Count - 1);
			data = dataList[animalIndex];
			if((data.ExcludeList == null) || (!data.ExcludeList.Contains(regionName)))
			{
				match = true;
			}
		}
		while(match == false);

		return data;
	}
};


/// <summary>
/// Holds one area, a herd definition and a queue of decorations; subclasses set NumAnimals and add
/// decorations before Place is called.
/// </summary>
public class HuntingArea
{
	public Area MainArea;
	public ObjectDef Animals;
	public int NumAnimals;

	// field for invalidating areas that start to close to the edges
	private Constraint AreaEdgeConstraint;
	/// <summary>
	/// Both constraints are built against MainArea with 2.0; the herd and inside decorations use
	/// the first, edge decorations the second.
	/// </summary>
	private Constraint AreaNearEdgeConstraint;

	/// <summary>
	/// Shared across all instances and raised once per constructor, so area, constraint and def
	/// names differ between areas: the first area built is "hunting area0" and leaves Counter at 1.
	/// </summary>
	private static int Counter;

	private class ObjectInfo
	{
		public ObjectDef Def;
		public int Count;
	}

	/// <summary>
	/// Kept in the order the Add methods were called, which is the order Place uses to put them
	/// down.
	/// </summary>
	private List<ObjectInfo> Decorations = new List<ObjectInfo>();

	public HuntingArea(string terrainTexture, string animalType)
	{
		MainArea = new Area("hunting area" + Counter);
		// Size is given as 60 and 80 tiles, turned into map fractions through AreaTilesToFraction.
		MainArea.SetSize(AreaTilesToFraction(60), AreaTilesToFraction(80));
		MainArea.SetTerrainType(terrainTexture);
		MainArea.SetCoherence(0.6f);
		MainArea.SetSmoothDistance(3);
		MainArea.SetConstraintBufferParameters(3.0f, 0.3f, 0.7f);
		// Failure is not warned about here; the build result still comes back from Place.
		MainArea.SetWarnFailure(false);

		AreaEdgeConstraint = new EdgeDistanceConstraint("deer edge" + Counter, MainArea, 2.0f);
		AreaNearEdgeConstraint  = new EdgeMaxDistanceConstraint("deer near edge" + Counter, MainArea, 2.0f);

		// deer
		Animals = new ObjectDef("hunting animal" + Counter);
		// One item of the given animal type, with herd creation on, so the count given to
		// PlaceInArea is placed as a herd.
		Animals.AddItem(animalType, 1, 1.0f);
		Animals.SetMinDistance(0.0f);
		Animals.SetMaxDistance(0.0f);
		Animals.SetCreateHerd(true);
		// Shares AreaEdgeConstraint with the inside decorations added later.
		Animals.AddConstraint(AreaEdgeConstraint);

		// Raised only after every name above is built, so this area's own names all carry the same
		// number.
		Counter++;
	}

	// put N objects in the middle of the deer area
	public void AddInsideDecoration(string decorationType, int count)
	{
		// The def name uses Counter as it is now, already past this area's own value, plus the
		// queue length: in the first area built, the first decoration added right after
		// construction is "hunting area inside def 1-0".
		ObjectInfo info = new ObjectInfo();
		info.Def = new ObjectDef("hunting area inside def " + Counter + "-" + Decorations.Count);
		info.Count = count;
		info.Def.AddItem(decorationType, 1, 1.0f);
		info.Def.SetMinDistance(0.0f);
		info.Def.SetMaxDistance(0.0f);
		info.Def.AddConstraint(AreaEdgeConstraint);

		Decorations.Add(info);
	}

	// put objects around the edges (but not too close) to the deer area
	public void AddEdgeDecoration(string decorationType, int count)
	{
		// Same naming as inside decorations, so inside and edge defs of one area share one
		// numbering through Decorations.Count.
		ObjectInfo info = new ObjectInfo();
		info.Def = new ObjectDef("hunting area edge def " + Counter + "-" + Decorations.Count);
		info.Count = count;
		info.Def.AddItem(decorationType, 1, 1.0f);
		info.Def.SetMinDistance(0.0f);
		info.Def.SetMaxDistance(0.0f);
		info.Def.AddConstraint(AreaNearEdgeConstraint);

		Decorations.Add(info);
	}

	/// <summary>
	/// Builds the area and then places the herd and every decoration even when the build fails; the
	/// caller learns of failure only from the returned value. NumAnimals starts at 0 unless a
	/// subclass or caller sets it.
	/// </summary>
	public bool Place()
	{
		bool success = MainArea.Build();
		Animals.PlaceInArea(0, MainArea, NumAnimals);

		foreach(ObjectInfo info in Decorations)
		{
			info.Def.PlaceInArea(0, MainArea, info.Count);
		}

		return success;
	}
}

public enum TerrainPickerRegionType
{
	Greek,
	Egypt,
	Celt,
};

/// <summary>
/// Plain data with no constructor, so a new value has null strings and lists, zero counts, false
/// flags and the first region type.
/// </summary>
public struct TerrainData
{
	public string BaseMix;
	public string ForestMix;
	public string ForestType;
	public string WaterType;
	public string CliffType;
	public string Standard01TreeType;
	public string Standard02TreeType;
	public string Standard2x2TreeType;
	public string Alt2x2TreeType;
	public string StragglerTreeType;
	public string GrassBladesType;
	public string ForestTerrainTexture;
	public string FishType;
	public string PredatorType;
	public string DangerousType;
	public string HerdableType;
	public string HuntableType;
	public int    SuggestedPredatorNum;
	public int    SuggestedDangerousNum;
	public int    SuggestedHerdableNum;
	public int    SuggestedHuntableNum;
	public string BirdType;
	/// <summary>
	/// A reference field, so copies of this struct share one list object.
	/// </summary>
	public List<string> LightingSets;
	public bool AllowedInPvP;
	public TerrainPickerRegionType RegionType;
	public bool PlaceHerdablesInSkirmish;
};


public class DeerHuntingArea : HuntingArea
{
	/// <summary>
	/// The base is given the Greek floor texture and "deer", and every branch below then sets its
	/// own texture. The region name goes down a chain of NoCaseCompare checks; the first match
	/// wins. "Greek Inland" and unmatched names add one edge and one inside decoration, every other
	/// region only an edge tree, e.g. "Celtic Alps" gives the Celt forestfloor41 texture and
	/// RandInt(1, 2) TreeCeltAlpPine.
	/// </summary>
	public DeerHuntingArea(string regionName, int count) : base("Greek\\forestfloor11_df", "deer")
	{
		NumAnimals = count;

		// select random decorations
		if(NoCaseCompare(regionName, "Greek Inland"))
		{
			MainArea.SetTerrainType("Greek\\forestfloor21_df");
			AddEdgeDecoration("TreeGreekOak", RandInt(1, 2));
			// The bush and the rocks exclude each other, so exactly one inside decoration is
			// queued on this path.
			if(RandInt(0, 1) == 0)
			{
				AddInsideDecoration("Env_GreekBush", RandInt(1, 3));
			}
			else
			{
				AddInsideDecoration("Env_GreekRocks", RandInt(1, 3));
			}
		}
		else
			if(NoCaseCompare(regionName, "Celtic Alps"))
		{
			MainArea.SetTerrainType("Celt\\forestfloor41_df");
			AddEdgeDecoration("TreeCeltAlpPine", RandInt(1, 2));
		}	
		else
			if(NoCaseCompare(regionName, "Celtic Valley"))
		{
			MainArea.SetTerrainType("Celt\\forestfloor44_df");
			AddEdgeDecoration("TreeCeltMaple", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Celtic Shore"))
		{
			MainArea.SetTerrainType("Celt\\forestfloor47_df");
			AddEdgeDecoration("TreeCeltBeech", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Egyptian Sand"))
		{
			MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
			AddEdgeDecoration("TreeEgyptianPalm", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Egyptian Marsh"))
		{
			// Uses the same texture and tree as "Egyptian Sand", so the two regions give the same
			// area here.
			MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
			AddEdgeDecoration("TreeEgyptianPalm", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Egyptian Rock"))
		{
			MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
			AddEdgeDecoration("TreeEgyptianSycamore", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Persian Rock"))
		{
			MainArea.SetTerrainType("Persian\\PersianRock_ForestFloor_df");
			// This region reuses the Egyptian sycamore as its edge tree.
			AddEdgeDecoration("TreeEgyptianSycamore", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Minoan Crete"))
		{
			MainArea.SetTerrainType("Minoan\\forestfloor51_df");
			AddEdgeDecoration("TreeMinoanOlive", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Persian Valley"))
		{
			MainArea.SetTerrainType("Persian\\PersianValley_ForestFloor_df");
			AddEdgeDecoration("TreePersianSycamore", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Celtic Autumn"))
		{
			MainArea.SetTerrainType("Celeste\\AutumnForestFloor44_df");
			AddEdgeDecoration("TreeAutumnMaple", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Northern Tundra"))
		{
			MainArea.SetTerrainType("Celt\\TundraForestFloor51_df");
			AddEdgeDecoration("TreeTundraWillow", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Roman Inland"))
		{
			MainArea.SetTerrainType("Roman\\RomanForestFloor21_df");
			AddEdgeDecoration("TreeRomanPine", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Roman Country"))
		{
			MainArea.SetTerrainType("Roman\\RomanCountryForestFloor01_df");
			AddEdgeDecoration("TreeRomanSycamore", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Indian Marsh"))
		{
			MainArea.SetTerrainType("Indian\\ForestFloor01_df");
			AddEdgeDecoration("TreeIndianPalm", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Indian Rocky"))
		{
			MainArea.SetTerrainType("Indian\\ForestFloor02_df");
			AddEdgeDecoration("TreeIndianTeak", RandInt(1, 2));
		}
		else
		{
			// Reached by any name matching none of the regions above, including null-free typos,
			// and sets the same texture the base constructor already set.
			MainArea.SetTerrainType("Greek\\forestfloor11_df");
			AddEdgeDecoration("TreeGreekPine", RandInt(1, 2));
			if(RandInt(0, 1) == 0)
			{
				AddInsideDecoration("Env_GreekBush", RandInt(1, 3));
			}
			else
			{
				AddInsideDecoration("Env_GreekRocks", RandInt(1, 3));
			}
		}
	}
}

public class GenericHuntingArea : HuntingArea
{
	/// <summary>
	/// Same region chain as DeerHuntingArea but with the huntable type passed in, and without the
	/// two Indian branches, so "Indian Marsh" and "Indian Rocky" fall through to the Greek default
	/// here.
	/// </summary>
	public GenericHuntingArea(string regionName, string huntableName, int count) : base("Greek\\forestfloor11_df", huntableName)
	{
		NumAnimals = count;

		// select random decorations
		if(NoCaseCompare(regionName, "Greek Inland"))
		{
			MainArea.SetTerrainType("Greek\\forestfloor21_df");
			AddEdgeDecoration("TreeGreekOak", RandInt(1, 2));
			if(RandInt(0, 1) == 0)
			{
				AddInsideDecoration("Env_GreekBush", RandInt(1, 3));
			}
			else
			{
				AddInsideDecoration("Env_GreekRocks", RandInt(1, 3));
			}
		}
		else
			if(NoCaseCompare(regionName, "Celtic Alps"))
		{
			MainArea.SetTerrainType("Celt\\forestfloor41_df");
			AddEdgeDecoration("TreeCeltAlpPine", RandInt(1, 2));
		}	
		else
			if(NoCaseCompare(regionName, "Celtic Valley"))
		{
			MainArea.SetTerrainType("Celt\\forestfloor44_df");
			AddEdgeDecoration("TreeCeltMaple", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Celtic Shore"))
		{
			MainArea.SetTerrainType("Celt\\forestfloor47_df");
			AddEdgeDecoration("TreeCeltBeech", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Egyptian Sand"))
		{
			MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
			AddEdgeDecoration("TreeEgyptianPalm", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Egyptian Marsh"))
		{
			MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
			AddEdgeDecoration("TreeEgyptianPalm", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Egyptian Rock"))
		{
			MainArea.SetTerrainType("Egyptian\\forestfloor01_df");
			AddEdgeDecoration("TreeEgyptianSycamore", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Persian Rock"))
		{
			MainArea.SetTerrainType("Persian\\PersianRock_ForestFloor_df");
			AddEdgeDecoration("TreeEgyptianSycamore", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Minoan Crete"))
		{
			MainArea.SetTerrainType("Minoan\\forestfloor51_df");
			AddEdgeDecoration("TreeMinoanOlive", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Persian Valley"))
		{
			MainArea.SetTerrainType("Persian\\PersianValley_ForestFloor_df");
			AddEdgeDecoration("TreePersianSycamore", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Celtic Autumn"))
		{
			MainArea.SetTerrainType("Celeste\\AutumnForestFloor44_df");
			AddEdgeDecoration("TreeAutumnMaple", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Northern Tundra"))
		{
			MainArea.SetTerrainType("Celt\\TundraForestFloor51_df");
			AddEdgeDecoration("TreeTundraWillow", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Roman Inland"))
		{
			MainArea.SetTerrainType("Roman\\RomanForestFloor21_df");
			AddEdgeDecoration("TreeRomanPine", RandInt(1, 2));
		}
		else
			if(NoCaseCompare(regionName, "Roman Country"))
		{
			MainArea.SetTerrainType("Roman\\RomanCountryForestFloor01_df");
			AddEdgeDecoration("TreeRomanSycamore", RandInt(1, 2));
		}
		else
		{
			// Every name not matched above lands here, with the Greek pine edge trees and either
			// bushes or rocks inside.
			MainArea.SetTerrainType("Greek\\forestfloor11_df");
			AddEdgeDecoration("TreeGreekPine", RandInt(1, 2));
			if(RandInt(0, 1) == 0)
			{
				AddInsideDecoration("Env_GreekBush", RandInt(1, 3));
			}
			else
			{
				AddInsideDecoration("Env_GreekRocks", RandInt(1, 3));
			}
		}
	}
}

// Used for storing the requested tech research levels per player
public struct TechLevelSet
{
	public int PlayerAge;		// If above or equal to 1, then force that age
	public int TOW_TechLevel;
	public int WAL_TechLevel;
	public int ECO_TechLevel;
	public int ARM_TechLevel;
	public int HAL_TechLevel;
	public int INF_TechLevel;
	public int ARC_TechLevel;
	public int CAV_TechLevel;
	public int NAV_TechLevel;
	public int SIE_TechLevel;
	public int SPC_TechLevel;

	/// <summary>
	/// Sets every field, PlayerAge included, to defaultLevel, so a value of 1 or more also forces
	/// that age per the PlayerAge rule; new TechLevelSet(0) leaves all levels at 0 and forces no
	/// age.
	/// </summary>
	public TechLevelSet(int defaultLevel)
	{
		PlayerAge = defaultLevel;
		TOW_TechLevel = defaultLevel;
		WAL_TechLevel = defaultLevel;
		ECO_TechLevel = defaultLevel;
		ARM_TechLevel = defaultLevel;
		HAL_TechLevel = defaultLevel;
		INF_TechLevel = defaultLevel;
		ARC_TechLevel = defaultLevel;
		CAV_TechLevel = defaultLevel;
		NAV_TechLevel = defaultLevel;
		SIE_TechLevel = defaultLevel;
		SPC_TechLevel = defaultLevel;
	}
};

// Used for storing info on a unit and what tech level it comes from
public struct UnitTechInfo
{
	public string UnitType;		// Name of proto object
	public int ChampionTech;	// What arms upgrade makes this available. -1 = should not train under any circumstances. 11 = just base tech.
	public int MinAge;			// Minimum age required to support this unit...
	public FactorySubType SubType;
	public bool IsAdvisor;
	public UnitClassType UnitClass;
	public UnitRoleType UnitRole;
	public UnitAttackInfo Attack;

/// <summary>
/// Copies each argument into the field of the same position with no checks.
/// </summary>
public UnitTechInfo(string strUnitType, int nChampionTech, int nMinAge, FactorySubType nSubType, bool bIsAdvisor, UnitClassType nClass, UnitRoleType nRole, UnitAttackInfo nUnitAttackInfo)
{
	UnitType = strUnitType;
	ChampionTech = nChampionTech;
	MinAge = nMinAge;
	SubType = nSubType;
	IsAdvisor = bIsAdvisor;
	UnitClass = nClass;
	UnitRole = nRole;
	Attack = nUnitAttackInfo;
}
};

// Used for storing info on a unit factory and what tech level it is established from
public struct FactoryTechInfo
{
	public string FactoryType;	// Name of proto object
	public int MinAge;			// Minimum age required to support this unit...
	public FactorySubType SubType;	// Used by AIs so they know a good level to build this factory
	public FactorySubType UnitProductionType;	// Units produced here will be of this subtype

/// <summary>
/// Stores the four arguments as given; MinAge and both subtypes are not checked against each other.
/// </summary>
public FactoryTechInfo(string strFactoryType, int nMinAge, FactorySubType nSubType, FactorySubType nUnitProductionType)
{
	FactoryType = strFactoryType;
	MinAge = nMinAge;
	SubType = nSubType;
	UnitProductionType = nUnitProductionType;
}
};

// Used for storing info on a upgrade building and what research increments are granted by that building
public struct MiscTechInfo
{
	public string BuildingType;	// Name of proto object
	public int TechID;			// The tech that is to be researched
	public int MinAge;			// Minimum age required to support this unit...
	public MiscTechType TechType;	// What stat is effected by this research
	public bool IsAutoGranted;

/// <summary>
/// Stores the arguments as given; TechID is kept as a plain int with no lookup.
/// </summary>
public MiscTechInfo(string strBuildingType, int nTechID, int nMinAge, MiscTechType nTechType, bool bIsAutoGranted)
{
	BuildingType = strBuildingType;
	TechID = nTechID;
	MinAge = nMinAge;
	TechType = nTechType;
	IsAutoGranted = bIsAutoGranted;
}
};

// Used for storing info on a Milestone tech and how many times it is normally researched
public struct MilestoneTechInfo
{
	public string MilestoneTech;	// Name of proto object
	public int TechID;			// The tech that is to be researched

/// <summary>
/// Pairs a milestone name with its tech id, both stored unchanged.
/// </summary>
public MilestoneTechInfo(string strMilestoneTech, int nTechID)
{
	MilestoneTech = strMilestoneTech;
	TechID = nTechID;
}
};


///////////////////////////////////////////////////////////////////////////////////////////////

// Additional defines
public enum ModifyProtoUnitFields
{
	/// <summary>
	/// Members have implicit values from 0 in declaration order, so inserting one shifts the number
	/// of every member after it, and any code that stores these as ints would then read a different
	/// field.
	/// </summary>
	Hitpoints,
	Speed,
	LOS,
	TrainPoints,
	BuildPoints,
	MaxContained,
	PopulationCount,
	PopCapAddition,
	Lifespan,
	RechargeTime,
	BuildLimit,
	
	Range,
	MinimumRange,
	HealingRate,
	HealingRange,

	CostGold,
	CostWood,
	CostFood,
	CostStone,
	CostHomeCityResources,
	CostXP,
	CostShips,
	
	CarryCapacityGold,
	CarryCapacityWood,
	CarryCapacityFood,
	CarryCapacityStone,
	CarryCapacityHomeCityResources,
	CarryCapacityXP,
	CarryCapacityShips,

	ArmorHack,
	ArmorPierce,
	ArmorCrush,
	HandAttackHack,
	HandAttackPierce,
	HandAttackCrush,
	RangedAttackHack,
	RangedAttackPierce,
	RangedAttackCrush,
	
	HandBonusVsHero,
	HandBonusVsAbstractCavalry,
	HandBonusVsAbstractInfantry,
	HandBonusVsAbstractArcher,
	HandBonusVsAbstractSiege,
	HandBonusVsTower,
	HandBonusVsShip,
	HandBonusVsBuilding,
	HandBonusVsAbstractVillager,
	HandBonusVsHuntable,

	RangedBonusVsHero,
	RangedBonusVsAbstractCavalry,
	RangedBonusVsAbstractInfantry,
	RangedBonusVsAbstractArcher,
	RangedBonusVsAbstractSiege,
	RangedBonusVsTower,
	RangedBonusVsShip,
	RangedBonusVsBuilding,
	RangedBonusVsAbstractVillager,
	RangedBonusVsHuntable,
	HitPercent,
	HitPercentDamageMultiplier,
	HitPercentType,
	
	BuildingWorkRate,
	ResearchPoints,
	BuildBounty,
	PopulationCapBonus,
	PopulationCapExtra,
	RevealLOS,

	WorkRateSpecific,
	XPRate,	
}

/// <summary>
/// Implicit values run from INF01 = 0 through PALI = 13 over fourteen members, so order matters for
/// anything stored as an int.
/// </summary>
public enum FactorySubType
{
	// Infantry
	INF01,
	INF02,

	// Archer
	ARC01,
	ARC02,

	// Cavalry
	CAV01,
	CAV02,

	// Naval
	NAV01,

	// Siege
	SIE01,

	// Special Infantry (treat as INF02 by AI)
	SPC01,
	SPC02,
	SPC03,

	// Shared with ARM AND INF
	OFC01,

	// Promotion Structures
	FORT,

	PALI
}

public enum UnitClassType
{
	Infantry,
	Archery,
	Cavalry,
	Siege,
	Priest,
	Ship,
}

public enum UnitRoleType
{
	Basic,			// Soldier
	AntiInfantry,	// Scout Cavalry
	AntiArchery,	// Junior / Elite Hoplite
	AntiCavalry,	// Peltast
	Ranged,			// LOS Archer / Quartermaster
	Heavy,			// Hero Legionary / Dagger Man
	Ram,			// Battering Ram / Brutes
	RangedSiege,	// Stone Thrower / Iron Thrower
	Trebuchet,		// Tarsus
	HealOnly,		// Physician / Siren and Other Healers
	Unique,			// Sea Serpent / War Elephant / Brutes
	Convert,		// Monks
	AntiShip,		// Fire Ship
	AdvisorUnit,	// NOT AVAILABLE
	/// <summary>
	/// Listed last, so it has the highest implicit value of the fifteen roles.
	/// </summary>
	Any				// This unit represents all units...
}

public enum UnitAttackInfo
{
	/// <summary>
	/// None is 0, which is also the default of an unset UnitAttackInfo field.
	/// </summary>
	None,			// No attack
	Melee,			// Melee only
	Ranged,			// Ranged (Can include Melee)
	Both,
}

public enum MiscTechType
{
	TechTOW,
	TechWAL,
	TechECO,
	TechARM,
	TechHAL,
	TechINF,
	TechARC,
	TechCAV,
	TechNAV,
	TechSIE,
	TechSPC,
}

/// <summary>
/// Holds only X and Z; the empty constructor leaves both at default(T), for example 0 when T is
/// int.
/// </summary>
public class Vector<T>
{
	public T X { get; set; }
	public T Z { get; set; }

	public Vector()
	{
	}

	public Vector(T newX, T newZ)
	{
		X = newX;
		Z = newZ;
	}
}

public class InfluencePoint
{
	/// <summary>
	/// Stored as given with no clamping to the 0 to 1 range.
	/// </summary>
	public float xFraction;
	public float zFraction;
	
	public InfluencePoint(float xFrac, float zFrac)
	{
		xFraction = xFrac;
		zFraction = zFrac;
	}
	
}
	
public class InfluenceSegment
{
	public float xFraction1;
	public float zFraction1;
	public float xFraction2;
	public float zFraction2;

	public InfluenceSegment(float xFrac1, float zFrac1, float xFrac2, float zFrac2)
	{
		xFraction1 = xFrac1;
		zFraction1 = zFrac1;
		xFraction2 = xFrac2;
		zFraction2 = zFrac2;
	}

	/// <summary>
	/// The midpoint is GetPoint at 0.5, halfway between the two ends.
	/// </summary>
	public void GetMidpoint(out float xMid, out float zMid)
	{
		GetPoint(0.5f, out xMid, out zMid);
	}

	/// <summary>
	/// Linear interpolation where percent is a factor, not a hundredth: 0 gives the first end and 1
	/// the second. From (0.2, 0.4) to (0.6, 0.8) at 0.25, x is 0.2 + 0.4 * 0.25 = 0.3 and z is 0.4
	/// + 0.4 * 0.25 = 0.5. Values outside 0 to 1 give points beyond the ends.
	/// </summary>
	public void GetPoint(float percent, out float xMid, out float zMid)
	{
		xMid = xFraction1 + (xFraction2 - xFraction1) * percent;
		zMid = zFraction1 + (zFraction2 - zFraction1) * percent;
	}
}
}

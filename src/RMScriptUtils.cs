/*
 * Builds scripted game triggers for a random map. Each helper creates one or more named triggers,
 * adds conditions and effects to the trigger just created or switched to, and returns a trigger
 * id, an army id or nothing. The unit-stat, resource, spawn and splash helpers append
 * m_CurrentCTTriggerIndex to their trigger names and advance it, so repeated calls get distinct
 * names; the tech upgrade helper uses m_CurrentCHTriggerIndex instead. Several features chain
 * triggers, where one starts inactive and another fires it: the population toggles, the day-night
 * ring, the recruit building and the patrol state machine. The UtilsCH lookups read the civ tables
 * and dTechList that UtilsGT_PreInit fills.
 */
using System;
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
    // Add the ability to change unit costs for a given player
    public int UtilsCT_ModifyUnitCosts(int nPlayerID, List<string> UnitList, float nGold, float nWood, float nFood, float nStone)
    {
        // The name takes the current index, so the trigger is "UtilsCT_UNITCOST_3" when the index
        // is 3. The effect calls in the loop below go into this new trigger without any
        // SwitchToTrigger.
        int trigID = CreateTrigger("UtilsCT_UNITCOST_" + m_CurrentCTTriggerIndex, true, true);
        foreach (string unit in UnitList)
        {
            // Only amounts above zero produce an effect. A zero or negative amount adds no effect
            // for that resource on any unit.
            if (nGold > 0)
                TriggerEffect_ModifyProtounit(nPlayerID, unit, ModifyProtoUnitFields.CostGold, nGold);
            if (nWood > 0)
                TriggerEffect_ModifyProtounit(nPlayerID, unit, ModifyProtoUnitFields.CostWood, nWood);
            if (nFood > 0)
                TriggerEffect_ModifyProtounit(nPlayerID, unit, ModifyProtoUnitFields.CostFood, nFood);
            if (nStone > 0)
                TriggerEffect_ModifyProtounit(nPlayerID, unit, ModifyProtoUnitFields.CostStone, nStone);
        }
        // The index is advanced only after the effects are added, so the next builder gets a fresh
        // name. The id returned is still the one created above.
        m_CurrentCTTriggerIndex++;
        return trigID;
    }

    // Add DPS bonuses vs buildings, infantry, archers and cavalry, to melee (hand) attacks by default
    public int UtilsCT_ModifyUnitDPS(int nPlayerID, List<string> UnitList, float nVsBuilding, float nVsInfantry, float nVsArcher, float nVsCavalry)
    {
        // This overload always uses the hand (melee) fields.
        return UtilsCT_ModifyUnitDPS(nPlayerID, UnitList, nVsBuilding, nVsInfantry, nVsArcher, nVsCavalry, true);
    }

    /// <summary>
    /// Adds four effects per unit whatever the values are, zero included, unlike the cost helper.
    /// bIsMelee picks the Hand or the Ranged field for each of the four bonus types, so two units
    /// give eight effects.
    /// </summary>
    public int UtilsCT_ModifyUnitDPS(int nPlayerID, List<string> UnitList, float nVsBuilding, float nVsInfantry, float nVsArcher, float nVsCavalry, bool bIsMelee)
    {
        int trigID = CreateTrigger("UtilsCT_UNITDPS_" + m_CurrentCTTriggerIndex, true, true);
        foreach (string unit in UnitList)
        {
            TriggerEffect_ModifyProtounit(nPlayerID, unit, bIsMelee ? ModifyProtoUnitFields.HandBonusVsBuilding : ModifyProtoUnitFields.RangedBonusVsBuilding, nVsBuilding);
            TriggerEffect_ModifyProtounit(nPlayerID, unit, bIsMelee ? ModifyProtoUnitFields.HandBonusVsAbstractInfantry : ModifyProtoUnitFields.RangedBonusVsAbstractInfantry, nVsInfantry);
            TriggerEffect_ModifyProtounit(nPlayerID, unit, bIsMelee ? ModifyProtoUnitFields.HandBonusVsAbstractArcher : ModifyProtoUnitFields.RangedBonusVsAbstractArcher, nVsArcher);
            TriggerEffect_ModifyProtounit(nPlayerID, unit, bIsMelee ? ModifyProtoUnitFields.HandBonusVsAbstractCavalry : ModifyProtoUnitFields.RangedBonusVsAbstractCavalry, nVsCavalry);
        }
        m_CurrentCTTriggerIndex++;
        return trigID;
    }

    /// <summary>
    /// This wraps the single unit in a one-item list and forces the hand fields.
    /// </summary>
    public int UtilsCT_ModifyUnitMeleeDPS(int nPlayerID, string strUnitType, float nVsBuilding, float nVsInfantry, float nVsArcher, float nVsCavalry)
    {
        return UtilsCT_ModifyUnitDPS(nPlayerID, new List<string>() { strUnitType }, nVsBuilding, nVsInfantry, nVsArcher, nVsCavalry, true);
    }

    /// <summary>
    /// This is the same one-item wrapper as above, but it forces the ranged fields.
    /// </summary>
    public int UtilsCT_ModifyUnitRangedDPS(int nPlayerID, string strUnitType, float nVsBuilding, float nVsInfantry, float nVsArcher, float nVsCavalry)
    {
        return UtilsCT_ModifyUnitDPS(nPlayerID, new List<string>() { strUnitType }, nVsBuilding, nVsInfantry, nVsArcher, nVsCavalry, false);
    }

    public int UtilsCT_ModifyUnitHealth(int nPlayerID, string strUnitType, float nHP)
    {
        // A zero delay makes the health trigger run at once, through UtilsCT_CreateDelayedTrigger.
        return UtilsCT_ModifyUnitHealth(nPlayerID, strUnitType, nHP, 0f);
    }

    /// <summary>
    /// This wraps the single unit type in a one-item list for the list overload.
    /// </summary>
    public int UtilsCT_ModifyUnitHealth(int nPlayerID, string strUnitType, float nHP, float nDelay)
    {
        return UtilsCT_ModifyUnitHealth(nPlayerID, new List<string>() { strUnitType }, nHP, nDelay);
    }

    // An active trigger that waits nDelay seconds, or runs at once without a delay, as UtilsCT_GrantResources makes
    private int UtilsCT_CreateDelayedTrigger(string triggerName, float nDelay)
    {
        // Unlike the unit-stat builders, this passes only a name to CreateTrigger and then
        // activates the trigger explicitly.
        int trigID = CreateTrigger(triggerName);
        SwitchToTrigger(trigID);
        SetTriggerActive(true);
        // A delay of exactly 0 and a negative delay both take the run-immediately branch, so no
        // timer condition is added.
        if (nDelay > 0)
        {
            TriggerCondition_Timer(nDelay);
        }
        else
        {
            SetTriggerRunImmediately(true);
        }
        return trigID;
    }

    // Add nHP hitpoints to the given units, after nDelay seconds or at once
    public int UtilsCT_ModifyUnitHealth(int nPlayerID, List<string> UnitList, float nHP, float nDelay)
    {
        // With nDelay 30, the trigger adds nHP to each listed unit 30 seconds after it starts.
        // With nDelay 0, it adds the hitpoints at once.
        int trigID = UtilsCT_CreateDelayedTrigger("UtilsCT_UNITHEALTH_" + m_CurrentCTTriggerIndex, nDelay);
        foreach (string unit in UnitList)
        {
            TriggerEffect_ModifyProtounit(nPlayerID, unit, ModifyProtoUnitFields.Hitpoints, nHP);
        }
        m_CurrentCTTriggerIndex++;
        return trigID;
    }

    public int UtilsCT_ModifyUnitBuildTime(int nPlayerID, string strUnitType, float nAdjustment)
    {
        // This builds a one-item list and delegates to the list overload.
        List<string> lUnitTypes = new List<string>();
        lUnitTypes.Add(strUnitType);
        return UtilsCT_ModifyUnitBuildTime(nPlayerID, lUnitTypes, nAdjustment);
    }

    public int UtilsCT_ModifyUnitBuildTime(int nPlayerID, List<string> UnitList, float nAdjustment)
    {
        // nAdjustment is applied to BuildPoints for every unit with no sign check, so a zero value
        // still adds an effect.
        int trigID = CreateTrigger("UtilsCT_UNITBUILDTIME_" + m_CurrentCTTriggerIndex, true, true);
        foreach (string unit in UnitList)
        {
            TriggerEffect_ModifyProtounit(nPlayerID, unit, ModifyProtoUnitFields.BuildPoints, nAdjustment);
        }
        m_CurrentCTTriggerIndex++;
        return trigID;
    }

    public int UtilsCT_ModifyUnitTrainTime(int nPlayerID, string strUnitType, float nAdjustment)
    {
        // This builds a one-item list and delegates to the list overload.
        List<string> lUnitTypes = new List<string>();
        lUnitTypes.Add(strUnitType);
        return UtilsCT_ModifyUnitTrainTime(nPlayerID, lUnitTypes, nAdjustment);
    }

    public int UtilsCT_ModifyUnitTrainTime(int nPlayerID, List<string> UnitList, float nAdjustment)
    {
        // This works like the build-time builder, but it targets TrainPoints.
        int trigID = CreateTrigger("UtilsCT_UNITTRAINTIME_" + m_CurrentCTTriggerIndex, true, true);
        foreach (string unit in UnitList)
        {
            TriggerEffect_ModifyProtounit(nPlayerID, unit, ModifyProtoUnitFields.TrainPoints, nAdjustment);
        }
        m_CurrentCTTriggerIndex++;
        return trigID;
    }

    // Wrapper function to create a trigger to grant resources
    public int UtilsCT_GrantResources(int nPlayerID, float nGold, float nWood, float nFood, float nStone, float nDelay)
    {
        // This sets up the trigger the same way as UtilsCT_CreateDelayedTrigger: it is active,
        // waits on a timer when nDelay is positive, and otherwise runs at once.
        int trigID = CreateTrigger("UtilsCT_RESOURCES_" + m_CurrentCTTriggerIndex);
        SwitchToTrigger(trigID);
        SetTriggerActive(true);
        if (nDelay > 0)
        {
            TriggerCondition_Timer(nDelay);

        }
        else
        {
            SetTriggerRunImmediately(true);
        }
        // Each resource is granted only when it is nonzero, so negative amounts are passed on. The
        // cast truncates toward zero, so 99.9 grants 99 and -2.5 grants -2.
        if (nGold != 0)
        {
            TriggerEffect_GrantResources(nPlayerID, "gold", (int)nGold);
        }
        if (nWood != 0)
        {
            TriggerEffect_GrantResources(nPlayerID, "wood", (int)nWood);
        }
        if (nFood != 0)
        {
            TriggerEffect_GrantResources(nPlayerID, "food", (int)nFood);
        }
        if (nStone != 0)
        {
            TriggerEffect_GrantResources(nPlayerID, "stone", (int)nStone);
        }
        m_CurrentCTTriggerIndex++;
        return trigID;
    }

    /// <summary>
    /// The trigger name comes from the caller, and this method neither reads nor advances
    /// m_CurrentCTTriggerIndex, so callers must keep their names distinct.
    /// </summary>
    public int UtilsCT_SetTechActive(List<string> TechList, int playerID, string triggerName, float nDelay)
    {
        int trigID = CreateTrigger(triggerName);
        SwitchToTrigger(trigID);
        SetTriggerActive(true);
        if (nDelay > 0)
        {
            TriggerCondition_Timer(nDelay);
        }
        else
        {
            SetTriggerRunImmediately(true);
        }
        foreach (string tech in TechList)
        {
            // Names missing from dTechList are skipped without a message. A key such as "Gr_Age2"
            // is found because UtilsGT_PreInit adds it.
            if (dTechList.ContainsKey(tech))
            {
                int techID = dTechList[tech];
                TriggerEffect_SetTechStatus(playerID, techID, m_TechStatusActive);
            }
        }
        return trigID;
    }
    

    // Calculates a DPS boost based off of Player Level. "Tier" is defined by LevelsPerTier    
    public void UtilsCT_AddLevelBasedDPSScaling(string uniqueTriggerName, int playerID, List<string> UnitList, int nMinLevel, int nMaxLevel, int nLevelsPerTier, float nDPSBoostPerTier, bool bIsMelee)
    {
        // A tier size below 1 would give the loop a step of zero or less, so it would never end. A
        // zero boost would add nothing.
        if (nDPSBoostPerTier == 0 || nLevelsPerTier < 1)
            return;

        // With nMinLevel 1, nMaxLevel 10 and nLevelsPerTier 3, tiers start at levels 1, 4, 7 and
        // 10, so four triggers are built. Each trigger adds the boost once, so at level 7 the
        // boost has been added three times.
        for (int i = nMinLevel; i <= nMaxLevel; i += nLevelsPerTier)
        {
            // The tier level is the only suffix, so uniqueTriggerName must differ between calls or
            // the tier names repeat.
            CreateTrigger(uniqueTriggerName + "DPSBoostTier" + i, true, true, false, 2, false, true);
            // Player 0 is skipped and only human players get a level condition. With no human
            // players, the tier triggers get no level condition at all.
            for (int checkPlayer = 1; checkPlayer < cNumberPlayers; checkPlayer++)
            {
                if (IsPlayerHuman(checkPlayer) == true) // Only check human players
                    TriggerCondition_PlayerLevel(checkPlayer, ">=", i);
            }
            // Every tier adds the same boost to all four bonus fields of each unit, melee or
            // ranged as bIsMelee selects.
            for (int unitIndex = 0; unitIndex < UnitList.Count; unitIndex++)
            {
                if (bIsMelee)
                {
                    TriggerEffect_ModifyProtounit(playerID, UnitList[unitIndex], ModifyProtoUnitFields.HandBonusVsBuilding, nDPSBoostPerTier);
                    TriggerEffect_ModifyProtounit(playerID, UnitList[unitIndex], ModifyProtoUnitFields.HandBonusVsAbstractInfantry, nDPSBoostPerTier);
                    TriggerEffect_ModifyProtounit(playerID, UnitList[unitIndex], ModifyProtoUnitFields.HandBonusVsAbstractArcher, nDPSBoostPerTier);
                    TriggerEffect_ModifyProtounit(playerID, UnitList[unitIndex], ModifyProtoUnitFields.HandBonusVsAbstractCavalry, nDPSBoostPerTier);
                }
                else
                {
                    TriggerEffect_ModifyProtounit(playerID, UnitList[unitIndex], ModifyProtoUnitFields.RangedBonusVsBuilding, nDPSBoostPerTier);
                    TriggerEffect_ModifyProtounit(playerID, UnitList[unitIndex], ModifyProtoUnitFields.RangedBonusVsAbstractInfantry, nDPSBoostPerTier);
                    TriggerEffect_ModifyProtounit(playerID, UnitList[unitIndex], ModifyProtoUnitFields.RangedBonusVsAbstractArcher, nDPSBoostPerTier);
                    TriggerEffect_ModifyProtounit(playerID, UnitList[unitIndex], ModifyProtoUnitFields.RangedBonusVsAbstractCavalry, nDPSBoostPerTier);
                }
            }
        }
    }

    //Good for buffing melee units according to pop cap
    public void UtilsCT_SetDPSPopCheckToggle(float nDPS, List<string> UnitList, int nModPlayerID, int nChechPlayerID, int nCheckCount)
    {
        UtilsCT_SetDPSPopCheckToggle(nDPS, UnitList, nModPlayerID, nChechPlayerID, nCheckCount, true);
    }

    //Good for buffing units according to pop cap
    public void UtilsCT_SetDPSPopCheckToggle(float nDPS, List<string> UnitList, int nModPlayerID, int nChechPlayerID, int nCheckCount, bool bIsMelee)
    {
        // The removal trigger applies the negated amount through the same fields, so a bonus of
        // 0.2 is taken back with -0.2.
        float nDPSremoved = -1.0f * nDPS;
        // Both triggers already hold their DPS effects from UtilsCT_ModifyUnitDPS. The conditions
        // and the hand-off effects below are appended to them.
        int trigIDgiven = UtilsCT_ModifyUnitDPS(nModPlayerID, UnitList, nDPS, nDPS, nDPS, nDPS, bIsMelee);
        int trigIDremoved = UtilsCT_ModifyUnitDPS(nModPlayerID, UnitList, nDPSremoved, nDPSremoved, nDPSremoved, nDPSremoved, bIsMelee);
        // The giving trigger starts active. Once the checked player's population is above the
        // threshold and the timer has passed, it applies the bonus and fires the removal trigger.
        SwitchToTrigger(trigIDgiven);
        SetTriggerActive(true);
        TriggerCondition_PlayerPopulation(nChechPlayerID, ">", nCheckCount);
        TriggerCondition_Timer(11.0f); // Delay so we can process pop modifications before the check!
        TriggerEffect_FireEvent(trigIDremoved);
        // The removal trigger starts inactive and is only reached by being fired from the giving
        // trigger. It then fires the giving trigger back, so the two take turns.
        SwitchToTrigger(trigIDremoved);
        SetTriggerActive(false);
        // The checks are strict on both sides. With nCheckCount 40, a population of 41 gives the
        // bonus, 39 takes it away, and exactly 40 leaves the current state as it is.
        TriggerCondition_PlayerPopulation(nChechPlayerID, "<", nCheckCount);
        TriggerCondition_Timer(11.0f);
        TriggerEffect_FireEvent(trigIDgiven);
    }

    // Make a toggle based off of A pop count ModPlayer given nHP extra health for units, supply in a negative nHP to toggle adversely!!
    public void UtilsCT_SetUnitHealthPopCheckToggle(float nHP, List<string> UnitList, int nModPlayerID, int nChechPlayerID, int nCheckCount)
    {
        // This is the same give-and-remove pair as the DPS toggle, built from two health triggers
        // with zero delay.
        float nHPremoved = -1.0f * nHP;
        int trigIDgiven = UtilsCT_ModifyUnitHealth(nModPlayerID, UnitList, nHP, 0f);
        int trigIDremoved = UtilsCT_ModifyUnitHealth(nModPlayerID, UnitList, nHPremoved, 0f);
        SwitchToTrigger(trigIDgiven);
        SetTriggerActive(true); 
        TriggerCondition_PlayerPopulation(nChechPlayerID, ">", nCheckCount);
        TriggerCondition_Timer(11.0f); // Delay so we can process pop modifications before the check!
        TriggerEffect_FireEvent(trigIDremoved);
        SwitchToTrigger(trigIDremoved);
        SetTriggerActive(false);
        TriggerCondition_PlayerPopulation(nChechPlayerID, "<", nCheckCount);
        TriggerCondition_Timer(11.0f);
        TriggerEffect_FireEvent(trigIDgiven);
    }

    //Start time of day / day night cycle - Starting TOD is meant to select start parameters, or randomize them.... values <= 0 pick a random start
    public void UtilsCT_StartDayNightCycle(int nStartingTOD) // makes all default values for hold times
    {
        // The defaults are a 120 start hold, 230 for each day phase and 350 for the night.
        UtilsCT_StartDayNightCycle(nStartingTOD, 120, 230, 350);
    }

    public void UtilsCT_StartDayNightCycle(int nStartingTOD, float nHoldStart, float nHoldDay, float nHoldNight)
    {
        // The trigger names below are fixed, so the cycle is built once per map: m_TODStarted is
        // set once it is built.
        if (m_TODStarted == false)
        {
            // invalid starting TOD, set it the random
            if (nStartingTOD <= 0)
            {
                // Any value of 0 or less takes a random start instead.
                nStartingTOD = RandInt(1, 4);
            }
            else if (nStartingTOD > 4)
            {
                // Any value above 4 is clamped to start case 4.
                nStartingTOD = 4;
            }
            // These five names carry no index, which is why m_TODStarted limits the build to one
            // per map.
            int triggerIDstarLight = CreateTrigger("UtilsCT_SET_StartLighting");
            int triggerIDmorning = CreateTrigger("UtilsCT_SET_Morning");
            int triggerIDnoon = CreateTrigger("UtilsCT_SET_Noon");
            int triggerIDafternoon = CreateTrigger("UtilsCT_SET_Afternoon");
            int triggerIDevening = CreateTrigger("UtilsCT_SET_Evening");
            // When the "region" map variable equals "Minoan Crete", the morning phase uses the
            // "MinoanMorning" lighting set instead of "Morning".
            string strMorning = (string.Compare(VariableGet("region", ""), "Minoan Crete") == 0) ? "MinoanMorning" : "Morning";
            string strNoon = "Noon";
            string strAfternoon = "Afternoon";
            string strEvening = "Evening";
            // Every lighting change in the cycle uses this same intensity.
            float nIntensity = 19.0f;

            //Various time of day lighting Sets. if you create a new time of day type in the inc file, be sure to add it here
            SwitchToTrigger(triggerIDmorning);
            // Each phase trigger starts inactive and runs only when the previous one fires it.
            // This forms the ring noon, afternoon, evening, morning, then noon again.
            SetTriggerActive(false);
            // Morning, noon and afternoon each last nHoldDay. Only the evening-to-morning step
            // waits nHoldNight.
            TriggerCondition_Timer(nHoldDay);
            TriggerEffect_SetLighting(strNoon, nIntensity);
            TriggerEffect_FireEvent(triggerIDnoon);

            SwitchToTrigger(triggerIDnoon);
            SetTriggerActive(false);
            TriggerCondition_Timer(nHoldDay);
            TriggerEffect_SetLighting(strAfternoon, nIntensity);
            TriggerEffect_FireEvent(triggerIDafternoon);

            SwitchToTrigger(triggerIDafternoon);
            SetTriggerActive(false);
            TriggerCondition_Timer(nHoldDay);
            TriggerEffect_SetLighting(strEvening, nIntensity);
            TriggerEffect_FireEvent(triggerIDevening);

            SwitchToTrigger(triggerIDevening);
            SetTriggerActive(false);
            TriggerCondition_Timer(nHoldNight);
            TriggerEffect_SetLighting(strMorning, nIntensity);
            TriggerEffect_FireEvent(triggerIDmorning);

            // The placeholder is replaced by whichever case matches, for start values 1 to 4.
            string strStartLight = "INVALID";
            SwitchToTrigger(triggerIDstarLight);
            // Only the start trigger is active at first. It enters the ring at the phase chosen
            // below.
            SetTriggerActive(true);
            // With nHoldStart of 0 or less, no timer condition is added to the start trigger.
            if (nHoldStart > 0)
            {
                TriggerCondition_Timer(nHoldStart);
            }
            // The start trigger shows the lighting that follows the chosen start and fires that
            // phase's trigger. For case 1, Morning is shown at once. After nHoldStart (120 by
            // default), Noon is set, then Afternoon after 230, Evening after another 230, and
            // Morning again after 350.
            switch (nStartingTOD)
            {
                case 1:
                    TriggerEffect_SetLighting(strNoon, nIntensity);
                    TriggerEffect_FireEvent(triggerIDnoon);
                    strStartLight = strMorning; //morning would normally be the time before noon, from 9-11, we set this for the next lighting change
                    break;
                case 2:
                    TriggerEffect_SetLighting(strAfternoon, nIntensity);
                    TriggerEffect_FireEvent(triggerIDafternoon);
                    strStartLight = strNoon;
                    break;
                case 3:
                    TriggerEffect_SetLighting(strEvening, nIntensity);
                    TriggerEffect_FireEvent(triggerIDevening);
                    strStartLight = strAfternoon;
                    break;
                // Case 4 shows Evening at once. After the start hold it sets Morning and hands
                // over to the morning trigger, which sets Noon after nHoldDay.
                case 4:
                    TriggerEffect_SetLighting(strMorning, nIntensity);
                    TriggerEffect_FireEvent(triggerIDmorning);
                    strStartLight = strEvening;
                    break;
            }
            // This is applied while the map is built, not by a trigger, so the matching start
            // lighting is visible from the first moment.
            SetLightingSet(strStartLight);
            // Once this flag is set, any later call returns without building anything.
            m_TODStarted = true;
        }
    }

    /// <summary>
    /// Places a recruit building with one starting unit. While exactly one hero of heroUnitType
    /// stands within 9 of the building, it deploys one unitType every timer seconds, up to max, and
    /// it keeps a flash and a quest arrow in step with that.
    /// </summary>
    public int UtilsCT_CreateRecruitBuildingAndTriggers(string name, int playerID, int buildingPlayerID, string heroUnitType, float xLoc, float zLoc, string buildingType, string unitType, float timer, int max)
    {
        // The building is placed for buildingPlayerID, which can differ from playerID, the owner
        // of the units and the army.
        ObjectDef buildingDef = new ObjectDef(name + " building");
        buildingDef.AddItem(buildingType, 1, 0.0f);
        buildingDef.PlaceAtLoc(buildingPlayerID, xLoc, zLoc, 1);
        ObjectDef unitDef = new ObjectDef(name + " starting unit");
        unitDef.AddItem(unitType, 1, 1.0f);
        // The starting unit is offset 6 meters on both axes, converted into the fractional
        // coordinates that PlaceAtLoc uses here.
        unitDef.PlaceAtLoc(playerID, xLoc - XMetersToFraction(6f), zLoc - ZMetersToFraction(6f), 1);
        // The first placed building's id is what every area, alive and dead condition below refers
        // to.
        int buildingID = buildingDef.GetUnitPlaced(0);

        int armyID = CreateArmy(playerID, name + " army");

        int activateEventID = CreateTrigger(name + "_Activate");
        int deactivateEventID = CreateTrigger(name + "_Deactivate");
        // The deploy trigger is the last one created, so the loop, inactive, cap and timer
        // settings that follow apply to it.
        int deployEventID = CreateTrigger(name + "_Deploy");

        SetTriggerLoop(true);
        SetTriggerActive(false);
        // A max of 0 or less adds no cap condition, so deployment is limited only by the timer.
        if (max > 0)
            TriggerCondition_PlayerUnitCount(playerID, unitType, "<", max);

        TriggerCondition_Timer(timer);
        // The fractions are converted to meters and offset by 5 meters. The same spot serves both
        // the unit deploys and the quest arrow.
        string deployLocationString = GetTriggerLocationString(XFractionToMeters(xLoc) - 5f, ZFractionToMeters(zLoc) - 5f);
        TriggerEffect_ArmyDeploy(playerID, armyID, unitType, deployLocationString, 1, "false");

        // Activation is high priority and needs exactly one hero near the building. It starts
        // deployment and arms the deactivate trigger.
        SwitchToTrigger(activateEventID);
        SetTriggerPriority((int)TriggerPriority.High);
        TriggerCondition_UnitsInArea(buildingID, playerID, heroUnitType, 9.0f, "==", 1);
        TriggerEffect_FireEvent(deployEventID);
        TriggerEffect_FireEvent(deactivateEventID);

        // When no hero is near, deactivation disables deployment and re-arms activation, so the
        // two take turns as the hero comes and goes.
        SwitchToTrigger(deactivateEventID);
        SetTriggerActive(false);
        TriggerCondition_UnitsInArea(buildingID, playerID, heroUnitType, 9.0f, "==", 0);
        TriggerEffect_DisableTrigger(deployEventID);
        TriggerEffect_FireEvent(activateEventID);

        //Flashing Trigger
        int flashTriggerID = CreateTrigger(name + "_Flash");
        // These settings go to the flash trigger just created. It flashes the building every
        // second while a hero is nearby and the unit count is below max.
        SetTriggerPriority((int)TriggerPriority.High);
        SetTriggerLoop(true);
        TriggerCondition_Timer(1.0f);
        TriggerCondition_UnitsInArea(buildingID, playerID, heroUnitType, 9.0f, "==", 1);
        TriggerCondition_PlayerUnitCount(playerID, unitType, "<", max);
        TriggerEffect_FlashUnits(buildingID, 0.7f);

        // GUI arrows stuff here
        int arrowTriggerID = CreateTrigger(name + "_ArrowSpawn"); 	//create the arrow when the building has been created
        int arrowTriggerDestroyID = CreateTrigger(name + "_ArrowDestory"); 	//destroy the arrow when the building has been destroyed
        int arrowArmyID = CreateArmy(playerID, name + "QuestArrow");

        // The arrow spawns at once while the building is alive and below the cap. It then arms the
        // destroy trigger, which watches for the opposite state.
        SwitchToTrigger(arrowTriggerID);
        SetTriggerRunImmediately(true);
        TriggerCondition_IsAlive(buildingID);
        TriggerCondition_PlayerUnitCount(playerID, unitType, "<", max);
        TriggerEffect_ArmyDeploy(playerID, arrowArmyID, "Qst_ObjectiveMarkerHigh", deployLocationString, 1, "true");
        TriggerEffect_FireEvent(arrowTriggerDestroyID);

        SwitchToTrigger(arrowTriggerDestroyID);
        SetTriggerActive(false);
        // With OR, either a dead building or a reached cap removes the arrow. The default "Always"
        // condition is removed because under OR it would be met at once.
        SetTriggerOr(true);
        RemoveTriggerCondition("Always");
        TriggerCondition_IsDead(buildingID);
        TriggerCondition_PlayerUnitCount(playerID, unitType, ">=", max);
        TriggerEffect_ArmyDestroy(playerID, arrowArmyID);
        // The destroy trigger fires the spawn trigger again, which re-checks its own conditions
        // before placing a new arrow.
        TriggerEffect_FireEvent(arrowTriggerID);

        // The caller gets the deploy trigger, not the activation trigger.
        return deployEventID;
    }

    //Spawn a unit relative to an army or group of units
    public void UtilsCT_SpawnUnitNearArmy(int unitPlayerID, string unitType, ObjectDef objectDef, int armyPlayerID, int armyID, bool killWhenArmyDies)
    {
        // The object def's first placed unit sets the spawn point. -1 means nothing was placed,
        // and the method then logs and builds nothing.
        int unitID = objectDef.GetUnitPlaced(0);
        if (unitID == -1)
        {
            Info("UtilsCH_SpawnUnitNearArmy: Object Def had no units");
            return;
        }
        float xLoc;
        float zLoc;
        // The position is read while the map is built, so the spawn uses where that unit stood at
        // that time.
        GetUnitPosition(unitID, out xLoc, out zLoc);

        // The temporary army and the trigger names share the current index, which is advanced once
        // at the end.
        int tempArmyID = CreateArmy(unitPlayerID, "SpawnUnitNearArmy" + m_CurrentCTTriggerIndex);
        CreateTrigger("SpawnUnitNearArmy_Spawn" + m_CurrentCTTriggerIndex, true, true);
        TriggerEffect_ArmyDeploy(unitPlayerID, tempArmyID, unitType, GetTriggerLocationString(xLoc, zLoc), 1, "false");
        if (killWhenArmyDies)
        {
            // When killWhenArmyDies is set, this trigger destroys the spawned army once the
            // watched army is dead. Without it, the spawned unit outlives that army.
            CreateTrigger("SpawnUnitNearArmy_Kill" + m_CurrentCTTriggerIndex, true, false, false, (int)TriggerPriority.High, false, false);
            TriggerCondition_ArmyIsDead(armyPlayerID, armyID);
            TriggerEffect_ArmyDestroy(unitPlayerID, tempArmyID);
        }
        m_CurrentCTTriggerIndex++;
    }

    // For Alex 5 fail conditions to restrict cc building number
    private int UtilsCT_OptionalRestrictSpecialBuildings(string specialRestrictionObjectiveName, int playerID, List<string> buildingNames, bool isOR)
    {
        // The quest id comes from the "QuestID" map variable, and -1 is the default when it is
        // absent.
        int nQuestID = VariableGet("QuestID", -1);
        if (nQuestID == -1)
        {
            Info("Failed to create trigger: " + specialRestrictionObjectiveName + "P" + playerID + ". We were not passed a vaild QuestID");
            return -1;
        }
        // The name gets the player suffix, so objective "NoFort" for player 2 becomes "NoFortP2".
        // isOR is passed through as the last CreateTrigger argument.
        int trigID = CreateTrigger(specialRestrictionObjectiveName + "P" + playerID, true, true, false, (int)TriggerPriority.High, false, isOR);
        for (int iCur = 0; iCur < buildingNames.Count; iCur++)
        {
            // Each listed building adds one condition requiring at least one such building under
            // construction by the player.
            TriggerCondition_PlayerIsBuilding(playerID, buildingNames[iCur], ">=", 1);
        }
        // Meeting the conditions fails the quest objective that carries the unsuffixed name.
        TriggerEffect_QuestObjectiveFail(nQuestID, specialRestrictionObjectiveName);
        return trigID;
    }

    //Support for the LT Legendary cheat - but its logically easy to use for other good purposes.

    public void UtilsCT_makePlayerLegendary(int playerID)
    {
        // Player 0 and ids at or above cNumberPlayers are rejected, with a log message.
        if (playerID == 0 || playerID >= cNumberPlayers)
        {
            Info("UtilsCT_makePlayerLegendary: Invalid PlayerID!");
            return;
        }

        // Both lists come from the player's civ table, and a unit with both attack types appears
        // in both lists.
        List<string> meleeUnitList = UtilsCH_GetMilitaryByAttackType(playerID, UnitAttackInfo.Melee); //Grab player melee units
        List<string> rangedUnitList = UtilsCH_GetMilitaryByAttackType(playerID, UnitAttackInfo.Ranged); //Grab player ranged units
        UtilsCT_makePlayerLegendary(playerID, meleeUnitList, rangedUnitList); //proceed with overload
    }

    public void UtilsCT_makePlayerLegendary(int playerID, List<string> meleeUnitList, List<string> rangedUnitList)
    {
        if (playerID == 0 || playerID >= cNumberPlayers)
        {
            Info("UtilsCT_makePlayerLegendary: Invalid PlayerID!");
            return;
        }

        // The four tech tiers are staged by delay, so each later tier's trigger sets levels after
        // the earlier one.
        UtilsCH_UpgradeTech(playerID, new TechLevelSet(1), 240);  //Grab tier 1 upgrade trigger setup for player at 240
        UtilsCH_UpgradeTech(playerID, new TechLevelSet(2), 450);  //Grab tier 2 upgrade trigger setup for player at 450
        UtilsCH_UpgradeTech(playerID, new TechLevelSet(3), 600);  //Grab tier 3 upgrade trigger setup for player at 600
        UtilsCH_UpgradeTech(playerID, new TechLevelSet(4), 900);  //Grab tier 4 upgrade trigger setup for player at 900
        
        // DPS boost depending on the human players' pop
        for (int i = 0; i < cNumberPlayers; i++)
        {
            // Every human player gets their own set of toggles, and the bonuses stack. Against one
            // human with a population of 200, melee units gain 0.1 × 3 + 0.2 × 4 = 1.1 on each
            // bonus field.
            if (IsPlayerHuman(i)) // Only check human players 
            {

                UtilsCT_SetDPSPopCheckToggle(0.1f, meleeUnitList, playerID, i, 30, true);
                UtilsCT_SetDPSPopCheckToggle(0.1f, meleeUnitList, playerID, i, 40, true);
                UtilsCT_SetDPSPopCheckToggle(0.1f, meleeUnitList, playerID, i, 50, true);

                UtilsCT_SetDPSPopCheckToggle(0.1f, rangedUnitList, playerID, i, 30, false);
                UtilsCT_SetDPSPopCheckToggle(0.1f, rangedUnitList, playerID, i, 40, false);
                UtilsCT_SetDPSPopCheckToggle(0.1f, rangedUnitList, playerID, i, 50, false);

                UtilsCT_SetDPSPopCheckToggle(0.2f, meleeUnitList, playerID, i, 80, true);
                UtilsCT_SetDPSPopCheckToggle(0.2f, meleeUnitList, playerID, i, 120, true);
                UtilsCT_SetDPSPopCheckToggle(0.2f, meleeUnitList, playerID, i, 160, true);
                UtilsCT_SetDPSPopCheckToggle(0.2f, meleeUnitList, playerID, i, 180, true);

                UtilsCT_SetDPSPopCheckToggle(0.2f, rangedUnitList, playerID, i, 80, false);
                UtilsCT_SetDPSPopCheckToggle(0.2f, rangedUnitList, playerID, i, 120, false);
                UtilsCT_SetDPSPopCheckToggle(0.2f, rangedUnitList, playerID, i, 160, false);
                UtilsCT_SetDPSPopCheckToggle(0.2f, rangedUnitList, playerID, i, 180, false);
            }
        }

        // Set walls and towers to age 4, because they don't get age 2 and 3 upgrades manually
        CreateTrigger("p" + playerID + "setWallsAndTowersToAge4", true, true);
        // Wall and tower techs for ages 1 to 4 are set active in one immediate trigger, using the
        // civ-specific ids from the tables, such as the Minoan walls from age 3.
        for (int age = 1; age <= 4; age++)
        {
            TriggerEffect_SetTechStatus(playerID, UtilsCH_GetMiscTechByTypeAndAge(playerID, MiscTechType.TechWAL, age), m_TechStatusActive);
            TriggerEffect_SetTechStatus(playerID, UtilsCH_GetMiscTechByTypeAndAge(playerID, MiscTechType.TechTOW, age), m_TechStatusActive);
        }

        //Fortress gets similar boost
        UtilsCT_ModifyUnitHealth(playerID, UtilsCH_GetFortress(playerID), 15000, 0);

        // The fortress gets no ranged bonus against buildings and 0.5 against each of the three
        // unit classes.
        UtilsCT_ModifyUnitRangedDPS(playerID, UtilsCH_GetFortress(playerID), 0, .5f, .5f, .5f);
    }

    //Create a reliable pathing algorithm for patrolling to any position
    //accepts a list of waypoints, and allows for attackmove identification
    private void UtilsCT_createReliablePatrol(string uniqueName, int armyOwnerID, List<int> armyObjectDefIDs, List<Vector<float>> wayPoints, bool attackMove)
    {
        // The army name combines uniqueName with the owner id.
        int armyID = CreateArmy(armyOwnerID, uniqueName + "ArmyP" + armyOwnerID);
        for (int i = 0; i < armyObjectDefIDs.Count; i++)
        {
            // Every unit placed by each listed object def joins the army.
            AddUnitsToArmy(armyOwnerID, armyID, armyObjectDefIDs[i]);
        }
        UtilsCT_createReliablePatrol(uniqueName, armyOwnerID, armyID, wayPoints, attackMove);
    }

    private void UtilsCT_createReliablePatrol(string uniqueName, int armyOwnerID, int armyID, List<Vector<float>> wayPoints, bool attackMove)
    {
        // The defaults re-send the move every 5 seconds and wait 0 seconds at each waypoint.
        UtilsCT_createReliablePatrol(uniqueName, armyOwnerID, armyID, wayPoints, attackMove, 5, 0);
    }

    private void UtilsCT_createReliablePatrol(string uniqueName, int armyOwnerID, int armyID, List<Vector<float>> wayPoints, bool attackMove,
                                                float repeatingAttackMoveDelay, float patrolPointWaitTime)
    {
        // A single point or an empty list gives nothing to cycle between, so the method only logs.
        if (wayPoints.Count < 2)
        {
            Info("UtilsCT_createReliablePatrol: Patrol waypoints list was empty, or had only 1 patrol point. No patrol triggers were created.");
            return;
        }

        // The quest variable PatrolState holds the index of the current target waypoint, and the
        // patrol starts at 0.
        CreateTrigger(uniqueName + "InitPatrolState", true, true);
        TriggerEffect_QuestVarSet(uniqueName + "PatrolState", 0);
        // for each step, cycle to next waypoint
        for (int i = 0; i < wayPoints.Count - 1; i++)
        {
            // While the state equals i, this trigger re-issues the move every
            // repeatingAttackMoveDelay seconds. Concatenating the bool gives "True" or "False".
            CreateTrigger(uniqueName + "Waypoint" + i, true, false, true);
            TriggerCondition_QuestVarCheck(uniqueName + "PatrolState", "==", i);
            TriggerCondition_Timer(repeatingAttackMoveDelay);
            TriggerEffect_ArmyMove(armyOwnerID, armyID, GetTriggerLocationString(wayPoints[i].X, wayPoints[i].Z), "" + attackMove);

            // The wait trigger is created inactive and is reached only when the arrival trigger
            // fires it. After patrolPointWaitTime, it points the state at the next waypoint.
            int delayAttackAtWaypointTrigger = CreateTrigger(uniqueName + "DelayAttackAtWaypoint" + i, false, false, false, (int)TriggerPriority.High, false, false);
            TriggerCondition_Timer(patrolPointWaitTime);
            TriggerEffect_QuestVarSet(uniqueName + "PatrolState", i + 1);


            CreateTrigger(uniqueName + "ArrivedAtWaypoint" + i, true, false, true);
            TriggerCondition_QuestVarCheck(uniqueName + "PatrolState", "==", i);
            // Arrival counts when the army is within 10 of the waypoint.
            TriggerCondition_ArmyDistanceToPoint(armyOwnerID, armyID, GetTriggerLocationString(wayPoints[i].X, wayPoints[i].Z), "<=", 10);
            // The state -1 matches no waypoint, so both triggers for i stop during the wait. With
            // 3 waypoints, the state runs 0, -1, 1, -1, 2, -1, then 0 again.
            TriggerEffect_QuestVarSet(uniqueName + "PatrolState", -1);
            TriggerEffect_FireEvent(delayAttackAtWaypointTrigger);
        }

        // the end cycles back to beginning of list
        CreateTrigger(uniqueName + "Waypoint" + (wayPoints.Count - 1), true, false, true);
        // The last waypoint gets the same three triggers as the others, except that its wait ends
        // by setting the state to 0.
        TriggerCondition_QuestVarCheck(uniqueName + "PatrolState", "==", wayPoints.Count - 1);
        TriggerCondition_Timer(repeatingAttackMoveDelay);
        TriggerEffect_ArmyMove(armyOwnerID, armyID, GetTriggerLocationString(wayPoints[wayPoints.Count - 1].X,
                                                                                 wayPoints[wayPoints.Count - 1].Z), "" + attackMove);

        int delayAttackAtFinalWaypointTrigger = CreateTrigger(uniqueName + "DelayAttackAtWaypoint" + (wayPoints.Count - 1), false, false, false, (int)TriggerPriority.High, false, false);
        TriggerCondition_Timer(patrolPointWaitTime);
        // Resetting to 0 instead of i + 1 closes the loop back to the first waypoint.
        TriggerEffect_QuestVarSet(uniqueName + "PatrolState", 0);

        CreateTrigger(uniqueName + "ArrivedAtWaypoint" + (wayPoints.Count - 1), true, false, true);
        TriggerCondition_QuestVarCheck(uniqueName + "PatrolState", "==", wayPoints.Count - 1);
        TriggerCondition_ArmyDistanceToPoint(armyOwnerID, armyID, GetTriggerLocationString(wayPoints[wayPoints.Count - 1].X,
                            wayPoints[wayPoints.Count - 1].Z), "<=", 10);
        TriggerEffect_QuestVarSet(uniqueName + "PatrolState", -1);
        TriggerEffect_FireEvent(delayAttackAtFinalWaypointTrigger);
    }

    private int UtilsCT_SplashBonusResources(float nDelay, string strOptionalQV)
    {
        // The popup text and the sound play when this trigger runs, which depends on both the
        // delay and the optional variable check.
        int iTrigger = CreateTrigger("UtilsCT_SPLASH_RESOURCE_" + m_CurrentCTTriggerIndex, true, true, false, (int)TriggerPriority.High, false, false);
        TriggerEffect_PopupText("QuestObjectiveComplete", m_PopupTextResourceBonus, 0.5f, 0.2f);
        TriggerEffect_PlaySoundSet("UI_QuestReminderUpdate");
        // A delay of 0 or less adds no timer.
        if (nDelay > 0)
        {
            TriggerCondition_Timer(nDelay);
        }
        // A null or empty name skips the check. Otherwise the named quest variable must equal 1.
        if (!string.IsNullOrEmpty(strOptionalQV))
        {
            TriggerCondition_QuestVarCheck(strOptionalQV, "==", 1);
        }
        m_CurrentCTTriggerIndex++;
        return iTrigger;
    }

    private int UtilsCT_spawnAndReliablyMove(int playerID, string uniqueArmyName, Dictionary<string, int> unitListAndCounts, float timer, float timerAttackMoveResendRate,
                                                Vector<float> spawnLocMeters, Vector<float> destinationLocMeters, bool attackMove, string armyStance)
    {
        return UtilsCT_spawnAndReliablyMove(playerID, uniqueArmyName, unitListAndCounts, timer, timerAttackMoveResendRate,
                                                spawnLocMeters, destinationLocMeters, attackMove, armyStance, (int)SpawnAndReliablyMoveReturn.Army);
    }

    private int UtilsCT_spawnAndReliablyMove(int playerID, string uniqueArmyName, Dictionary<string, int> unitListAndCounts, float timer, float timerAttackMoveResendRate,
                                                Vector<float> spawnLocMeters, Vector<float> destinationLocMeters, bool attackMove, string armyStance, int returnType)
    {
        // Both positions are given in meters and turned into trigger location strings once, for
        // reuse below.
        string spawnLocString = GetTriggerLocationString(spawnLocMeters.X, spawnLocMeters.Z);
        string destinationLocString = GetTriggerLocationString(destinationLocMeters.X, destinationLocMeters.Z);

        int armyID = CreateArmy(playerID, uniqueArmyName);
        // The repeat-move trigger re-sends the same move every timerAttackMoveResendRate seconds
        // once the spawn trigger fires it.
        int ccArmyReliableMove = CreateTrigger(uniqueArmyName + "RepeatMove", false, false, true);
        TriggerCondition_Timer(timerAttackMoveResendRate);
        TriggerEffect_ArmyMove(playerID, armyID, destinationLocString, "" + attackMove);

        // After timer seconds, the spawn trigger deploys every unit type, sets the stance, issues
        // the first move and starts the repeat-move trigger.
        int ccSpawnArmy = CreateTrigger(uniqueArmyName + "DeployAndMove");
        TriggerCondition_Timer(timer);
        // Each entry deploys its value as the count of its unit type, in the dictionary's
        // enumeration order.
        foreach (KeyValuePair<string, int> pair in unitListAndCounts)
        {
            TriggerEffect_ArmyDeploy(playerID, armyID, pair.Key, spawnLocString, pair.Value, "False");
        }
        TriggerEffect_ArmySetStance(playerID, armyID, armyStance);
        TriggerEffect_ArmyMove(playerID, armyID, destinationLocString, "" + attackMove);
        TriggerEffect_FireEvent(ccArmyReliableMove);

        // Trigger ids and army ids are all plain ints, so the caller must match returnType to know
        // which one comes back.
        if (returnType == (int)SpawnAndReliablyMoveReturn.SpawnTrigger)
        {
            return ccSpawnArmy;
        }
        else if (returnType == (int)SpawnAndReliablyMoveReturn.RepeatMoveTrigger)
        {
            return ccArmyReliableMove;
        }
        // Any other returnType value, including Army, returns the army id.
        return armyID;
    }

    // The civs of the civ tables, by their index in m_CivNameArray and m_CivPrefixArray
    public enum CivID
    {
        /// <summary>
        /// The values 0 to 2 follow the order of m_CivNameArray and m_CivPrefixArray, and they are
        /// compared with civ indexes as ints.
        /// </summary>
        Greek,
        Egyptian,
        Minoan,
    }

    // Tech ids of the standard walls and towers
    public static class StandardWallTechsAndBuildings
    {
        /// <summary>
        /// These ids are used directly as tech ids, and UtilsGT_PreInit adds each one to dTechList
        /// under its enum name.
        /// </summary>
        public enum Projects
        {
            TechWALAge1 = 3001,
            TechWALAge2 = 3002,
            TechWALAge3 = 3003,
            TechWALAge4 = 3004,
            TechWALAge5 = 3005,
            TechTOWAge1 = 3011,
            TechTOWAge2 = 3012,
            TechTOWAge3 = 3013,
        }
    }

    // Tech ids of the Minoan walls, which take over from age 3
    public static class MinoanWallTechsAndBuildings
    {
        public enum Projects
        {
            /// <summary>
            /// The age 3 and age 4 entries replace the standard wall techs for the Minoan civ. The
            /// age 5 entry only ends up in dTechList.
            /// </summary>
            TechWALAge3Minoan = 3103,
            TechWALAge4Minoan = 3104,
            TechWALAge5Minoan = 3105,
        }
    }

    // Tech ids of the age 4 towers
    public static class TowerTechsAndBuildings
    {
        public enum Projects
        {
            /// <summary>
            /// This id serves as the age 4 tower tech for every civ, not only the Minoan one.
            /// </summary>
            TechTOWAge4Crete = 3114,
        }
    }

    //Fill the civ tables, once: units, factories, wall and tower techs and age techs for each civ of CivID
    private void UtilsGT_PreInit()
    {
        // The flag makes repeated calls return at once, so the tables and dTechList are built only
        // once.
        if (_gtPreInitComplete)
            return;
        _gtPreInitComplete = true;

        m_CivNameArray = new string[] { "Greek", "Egyptian", "Minoan" };
        m_CivPrefixArray = new string[] { "Gr", "Eg", "Mi" };
        // All four per-civ tables are sized by the three civ names and indexed by the civ index.
        m_MILITARY_UNITS = new List<UnitTechInfo>[m_CivNameArray.Length];
        m_MILITARY_FACTORIES = new List<FactoryTechInfo>[m_CivNameArray.Length];
        m_MISC_TECH = new List<MiscTechInfo>[m_CivNameArray.Length];
        m_MILESTONE_TECH = new List<MilestoneTechInfo>[m_CivNameArray.Length];
        dTechList = new Dictionary<string, int>();

        // The tower techs are the same for every civ, so one array serves all of them.
        int[] towerTechs = new int[] { (int)StandardWallTechsAndBuildings.Projects.TechTOWAge1, (int)StandardWallTechsAndBuildings.Projects.TechTOWAge2,
                                       (int)StandardWallTechsAndBuildings.Projects.TechTOWAge3, (int)TowerTechsAndBuildings.Projects.TechTOWAge4Crete };
        for (int civ = 0; civ < m_CivNameArray.Length; civ++)
        {
            string prefix = m_CivPrefixArray[civ];
            m_MILITARY_UNITS[civ] = new List<UnitTechInfo>();
            // Each civ gets the same six units under its own prefix, such as "Eg_Inf_Spearman".
            m_MILITARY_UNITS[civ].Add(new UnitTechInfo(prefix + "_Inf_Spearman", 11, 1, FactorySubType.INF01, false, UnitClassType.Infantry, UnitRoleType.Basic, UnitAttackInfo.Melee));
            m_MILITARY_UNITS[civ].Add(new UnitTechInfo(prefix + "_Arc_Archer", 11, 1, FactorySubType.ARC01, false, UnitClassType.Archery, UnitRoleType.Ranged, UnitAttackInfo.Ranged));
            m_MILITARY_UNITS[civ].Add(new UnitTechInfo(prefix + "_Cav_Skirmisher", 11, 2, FactorySubType.CAV01, false, UnitClassType.Cavalry, UnitRoleType.AntiArchery, UnitAttackInfo.Both));
            m_MILITARY_UNITS[civ].Add(new UnitTechInfo(prefix + "_Nav_AdvisorFlagship", 11, 2, FactorySubType.NAV01, true, UnitClassType.Ship, UnitRoleType.Basic, UnitAttackInfo.Ranged));
            m_MILITARY_UNITS[civ].Add(new UnitTechInfo(prefix + "_Nav_Warship", 11, 1, FactorySubType.NAV01, false, UnitClassType.Ship, UnitRoleType.Basic, UnitAttackInfo.Ranged));
            m_MILITARY_UNITS[civ].Add(new UnitTechInfo(prefix + "_Nav_FireShip", 11, 2, FactorySubType.NAV01, false, UnitClassType.Ship, UnitRoleType.AntiShip, UnitAttackInfo.Melee));

            m_MILITARY_FACTORIES[civ] = new List<FactoryTechInfo>();
            // Each civ gets two factories, a barracks and a fortress.
            m_MILITARY_FACTORIES[civ].Add(new FactoryTechInfo(prefix + "_Bldg_Barracks", 1, FactorySubType.INF01, FactorySubType.INF01));
            m_MILITARY_FACTORIES[civ].Add(new FactoryTechInfo(prefix + "_Bldg_Fortress", 3, FactorySubType.FORT, FactorySubType.INF02));

            // Minoan walls use their own techs from age 3
            int[] wallTechs = new int[] { (int)StandardWallTechsAndBuildings.Projects.TechWALAge1, (int)StandardWallTechsAndBuildings.Projects.TechWALAge2,
                                          (int)StandardWallTechsAndBuildings.Projects.TechWALAge3, (int)StandardWallTechsAndBuildings.Projects.TechWALAge4 };
            // (int)CivID.Minoan is 2, so only the third civ takes the Minoan wall ids for ages 3
            // and 4.
            if (civ == (int)CivID.Minoan)
            {
                wallTechs[2] = (int)MinoanWallTechsAndBuildings.Projects.TechWALAge3Minoan;
                wallTechs[3] = (int)MinoanWallTechsAndBuildings.Projects.TechWALAge4Minoan;
            }
            m_MISC_TECH[civ] = new List<MiscTechInfo>();
            m_MILESTONE_TECH[civ] = new List<MilestoneTechInfo>();
            for (int age = 1; age <= 4; age++)
            {
                // Each civ gets eight misc entries: a wall and a tower tech for each of ages 1 to
                // 4.
                m_MISC_TECH[civ].Add(new MiscTechInfo(prefix + "_Bldg_Wall", wallTechs[age - 1], age, MiscTechType.TechWAL, false));
                m_MISC_TECH[civ].Add(new MiscTechInfo(prefix + "_Bldg_Tower", towerTechs[age - 1], age, MiscTechType.TechTOW, false));
                // The age techs start at age 2
                if (age >= 2)
                {
                    // The age tech id is 4000 + 100 × civ + age, so the Minoan age 3 tech
                    // "Mi_Age3" gets 4203.
                    MilestoneTechInfo ageTech = new MilestoneTechInfo(prefix + "_Age" + age, 4000 + 100 * civ + age);
                    m_MILESTONE_TECH[civ].Add(ageTech);
                    // Each age tech name becomes a dTechList key, so UtilsCT_SetTechActive can
                    // find it.
                    dTechList[ageTech.MilestoneTech] = ageTech.TechID;
                }
            }
        }

        // The indexer overwrites existing keys, so every enum name, including those absent from
        // the tables, maps to its value.
        foreach (Type projects in new Type[] { typeof(StandardWallTechsAndBuildings.Projects), typeof(MinoanWallTechsAndBuildings.Projects), typeof(TowerTechsAndBuildings.Projects) })
        {
            foreach (object tech in Enum.GetValues(projects))
                dTechList[tech.ToString()] = Convert.ToInt32(tech);
        }

        // The techs that the comments of m_TechData_Start name, in its order
        string[] startTechNames = new string[] { "ClassicalAge", "HoplitePhalanxs", "Rage", "WildBoarFerocity", "LowlandCavalrySpearsAge1",
                                                 "DartLaunchersAge1", "SiegeUnitsDevastatingCannonsAge1", "MerchantingAge1" };
        // This reads the first eight entries of m_TechData_Start by position, so that array needs
        // at least eight entries.
        for (int i = 0; i < startTechNames.Length; i++)
            dTechList[startTechNames[i]] = m_TechData_Start[i];
    }

    //Index of the player's civ in the civ tables; a civ they lack falls back to 0, as in Core_GetCivPrefix
    private int UtilsCH_GetCivIndex(int playerID)
    {
        // The last matching civ name wins, and an unknown civ falls back to index 0, the Greek
        // tables.
        int civIndex = Array.LastIndexOf<string>(m_CivNameArray, GetPlayerCivName(playerID));
        return (civIndex < 0) ? 0 : civIndex;
    }

    public bool UtilsCH_IsCivMatching(int playerID, int civID)
    {
        // Because of the fallback, an unknown civ matches civID 0.
        return UtilsCH_GetCivIndex(playerID) == civID;
    }

    //A new list of the player's civ units with that attack; a unit with both attacks counts for melee and for ranged
    public List<string> UtilsCH_GetMilitaryByAttackType(int playerID, UnitAttackInfo attackType)
    {
        List<string> unitList = new List<string>();
        foreach (UnitTechInfo unit in m_MILITARY_UNITS[UtilsCH_GetCivIndex(playerID)])
        {
            // A unit marked Both counts for Melee and for Ranged. For Melee, the lists hold
            // Spearman, Skirmisher and FireShip; for Ranged, they hold Archer, Skirmisher,
            // AdvisorFlagship and Warship.
            if (unit.Attack == attackType || (unit.Attack == UnitAttackInfo.Both && attackType != UnitAttackInfo.None))
                unitList.Add(unit.UnitType);
        }
        return unitList;
    }

    //The player's civ first unit of that class and role, or null
    public string UtilsCH_GetCivUnitByClassAndRole(int playerID, UnitClassType unitClass, UnitRoleType unitRole, bool bSkipAdvisors)
    {
        foreach (UnitTechInfo unit in m_MILITARY_UNITS[UtilsCH_GetCivIndex(playerID)])
        {
            // The first match in table order wins. For Ship and Basic, skipping advisors returns
            // the Warship; without skipping, the AdvisorFlagship comes first and is returned.
            if (unit.UnitClass == unitClass && unit.UnitRole == unitRole && !(bSkipAdvisors && unit.IsAdvisor))
                return unit.UnitType;
        }
        // When no unit matches, the method logs the class and role and returns null.
        Info("UtilsCH_GetCivUnitByClassAndRole: No unit of class [" + unitClass + "] and role [" + unitRole + "] for player " + playerID);
        return null;
    }

    public string UtilsCH_GetFortress(int playerID)
    {
        foreach (FactoryTechInfo factory in m_MILITARY_FACTORIES[UtilsCH_GetCivIndex(playerID)])
        {
            // The fortress is the factory with the FORT subtype, so this returns the civ's
            // "_Bldg_Fortress" type.
            if (factory.SubType == FactorySubType.FORT)
                return factory.FactoryType;
        }
        return null;
    }

    public string UtilsCH_GetGuardtower(int playerID)
    {
        foreach (MiscTechInfo tech in m_MISC_TECH[UtilsCH_GetCivIndex(playerID)])
        {
            // The first tower entry, the age 1 one, supplies the building type.
            if (tech.TechType == MiscTechType.TechTOW)
                return tech.BuildingType;
        }
        return null;
    }

    //The tech of that type and age, or -1
    public int UtilsCH_GetMiscTechByTypeAndAge(int playerID, MiscTechType techType, int age)
    {
        foreach (MiscTechInfo tech in m_MISC_TECH[UtilsCH_GetCivIndex(playerID)])
        {
            // The age must match exactly, so age 5, or any age outside 1 to 4, returns -1.
            if (tech.TechType == techType && tech.MinAge == age)
                return tech.TechID;
        }
        return -1;
    }

    //The age tech of that age, or -1; the list starts at age 2
    public int UtilsCH_GetAgeTechID(int playerID, int age)
    {
        List<MilestoneTechInfo> ageTechs = m_MILESTONE_TECH[UtilsCH_GetCivIndex(playerID)];
        // Age 2 maps to index 0. Age 1, or an age past the last entry such as 5 with three
        // entries, returns -1.
        return (age >= 2 && age - 2 < ageTechs.Count) ? ageTechs[age - 2].TechID : -1;
    }

    //Set the player's techs to the given levels, and those above them back to obtainable
    public int UtilsCH_UpgradeTech(int playerID, TechLevelSet techLevels, float nDelay)
    {
        return UtilsCH_UpgradeTech(playerID, techLevels, nDelay, false);
    }

    //With bAtLeast, techs above the given levels are left as they are
    public int UtilsCH_UpgradeTech(int playerID, TechLevelSet techLevels, float nDelay, bool bAtLeast)
    {
        // The name uses the separate CH index, so upgrade triggers do not use or advance the CT
        // index.
        int trigID = UtilsCT_CreateDelayedTrigger("UtilsCH_UPGRADETECH_" + m_CurrentCHTriggerIndex, nDelay);
        // In the order of MiscTechType
        int[] trackLevels = new int[] { techLevels.TOW_TechLevel, techLevels.WAL_TechLevel, techLevels.ECO_TechLevel, techLevels.ARM_TechLevel,
                                        techLevels.HAL_TechLevel, techLevels.INF_TechLevel, techLevels.ARC_TechLevel, techLevels.CAV_TechLevel,
                                        techLevels.NAV_TechLevel, techLevels.SIE_TechLevel, techLevels.SPC_TechLevel };
        // trackLevels is indexed by (int)tech.TechType, so its order has to follow MiscTechType.
        foreach (MiscTechInfo tech in m_MISC_TECH[UtilsCH_GetCivIndex(playerID)])
        {
            // When the wall level is 2, the age 1 and 2 wall techs become active and the age 3 and
            // 4 ones become obtainable, unless bAtLeast is set.
            if (tech.MinAge <= trackLevels[(int)tech.TechType])
                TriggerEffect_SetTechStatus(playerID, tech.TechID, m_TechStatusActive);
            else if (!bAtLeast)
                TriggerEffect_SetTechStatus(playerID, tech.TechID, m_TechStatusObtainable);
        }
        // Age techs from age 2 through PlayerAge are set active. A PlayerAge below 2 sets none.
        for (int age = 2; age <= techLevels.PlayerAge; age++)
        {
            int ageTechID = UtilsCH_GetAgeTechID(playerID, age);
            if (ageTechID != -1)
                TriggerEffect_SetTechStatus(playerID, ageTechID, m_TechStatusActive);
        }
        // The CH index is advanced so the next upgrade trigger gets a new name.
        m_CurrentCHTriggerIndex++;
        return trigID;
    }

    //Market manager for the AI players of a team: every nInterval seconds, a resource above nSellAbove
    //is traded (nSellDelta of it) for one below nBuyBelow (nBuyDelta of it)
    public void UtilsEC_AddMarketManager(int nTeam, int nSellAbove, int nBuyBelow, int nSellDelta, int nBuyDelta, float nInterval)
    {
        // Only gold, wood and food are traded; stone is not.
        string[] resources = new string[] { "gold", "wood", "food" };
        for (int playerID = 1; playerID < cNumberPlayers; playerID++)
        {
            // Player 0, human players and players on other teams are skipped.
            if (GetPlayerTeam(playerID) != nTeam || IsPlayerHuman(playerID))
                continue;
            foreach (string sell in resources)
            {
                // The three resources give six ordered sell and buy pairs per player, one looping
                // trigger each.
                foreach (string buy in resources)
                {
                    if (sell == buy)
                        continue;
                    // The names carry no index, so calling twice for the same team reuses the same
                    // names.
                    CreateTrigger("UtilsEC_MARKET_P" + playerID + "_" + sell + "_" + buy, true, false, true);
                    TriggerCondition_Timer(nInterval);
                    TriggerCondition_PlayerResource(playerID, sell, ">", nSellAbove);
                    TriggerCondition_PlayerResource(playerID, buy, "<", nBuyBelow);
                    // Both deltas are granted as passed, so the sold resource goes down only when
                    // nSellDelta is negative.
                    TriggerEffect_GrantResources(playerID, sell, nSellDelta);
                    TriggerEffect_GrantResources(playerID, buy, nBuyDelta);
                }
            }
        }
    }

    //Used to get a Civ prefix
    private string Core_GetCivPrefix(string strCompareCiv)
    {
        //Dynamically derive the civ prefix
        int civIndex = Array.LastIndexOf<string>(m_CivNameArray, strCompareCiv);
        // An unknown civ is logged and uses index 0, which matches the fallback in
        // UtilsCH_GetCivIndex.
        if (civIndex < 0)
        {
            Info("UtilsCH Core_GetCivPrefix: Invalid CivArrayIndex... Forcing to Value 0");
            civIndex = 0;
        }


        string strPrefix = m_CivPrefixArray[civIndex];

        // Every call logs the civ, the index and the prefix it chose.
        Info("UtilsCH Core_GetCivPrefix: strCompareCiv [" + strCompareCiv + "][" + civIndex + "][" + strPrefix + "]");
        return strPrefix;
    }
}

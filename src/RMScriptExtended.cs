/*
 * Wraps the engine's trigger calls in typed helpers and uses them to set up the AI enemy side of a
 * map. Each TriggerEffect_ helper adds one effect by its display name and then sets its parameters
 * by key, and each TriggerCondition_ helper does the same for a condition. CommonMapSetup reads
 * map variables to choose between a day/night cycle and a fixed lighting set. It then parses the
 * enemy team list and runs SetupAiEnemy for each team, falling back to team 1 on any parse
 * problem, and finally adjusts the guardian units. On repeat play, the boost code creates named
 * triggers with CreateTrigger and then fills them with SetTechStatus effects, so those effects are
 * added after their trigger is created.
 */
using System;
using System.Collections.Generic;

public partial class RMScript : RandomMap {

	// --------------------------
	// Generic TriggerEffect Code
	// --------------------------

	public void TriggerEffect_AICreateDefendPlan(     int armyPlayerID, 
                                                      int armyID, 
                                                      string strPlanName, 
                                                      string strPos, 
                                                      float engageRange, 
                                                      int evaluationFrequency, 
                                                      float gatherDist) {
		// The effect is added first and its parameters are set afterwards, so swapping the order
		// would attach these parameters to whatever effect was added before.
		AddTriggerEffect("AI Create Defend Plan");
		// Army parameters are keyed by an owner player ID plus an army ID, so both values are
		// needed to name one army.
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
		SetTriggerEffectParam("PlanName", strPlanName);
		SetTriggerEffectParam("Area", strPos);
		SetTriggerEffectParamFloat("EngageRange", engageRange);
		SetTriggerEffectParamInt("EvaluationFrequency", evaluationFrequency);
		SetTriggerEffectParamFloat("GatherDistance", gatherDist);
	}

	public void TriggerEffect_QuestVarEcho(string strQuestVar) {
		AddTriggerEffect("Quest Var Echo");
		SetTriggerEffectParam("QVName", strQuestVar);
	}

	/// <summary>
	/// Effects use the key "Oper" for the operator, while the conditions below use "Op", so keys
	/// cannot be copied between the two kinds.
	/// </summary>
	public void TriggerEffect_QuestVarModify(string strQuestVar, string strOp, int val) {
		AddTriggerEffect("Quest Var Modify");
		SetTriggerEffectParam("QVName", strQuestVar);
		SetTriggerEffectParam("Oper", strOp);
		SetTriggerEffectParamInt("Value", val);
	}

	public void TriggerEffect_QuestVarSet(string strQuestVar, int val) {
		AddTriggerEffect("Quest Var Set");
		SetTriggerEffectParam("QVName", strQuestVar);
		SetTriggerEffectParamInt("Value", val);
	}

	public void TriggerEffect_QuestObjectiveFail(int questID, string strObjectiveName) {
		AddTriggerEffect("Quest Objective : Fail");
		SetTriggerEffectParamInt("QuestID", questID);
		SetTriggerEffectParam("ObjectiveName", strObjectiveName);
	}

	public void TriggerEffect_QuestObjectiveComplete(int questID, string strObjectiveName) {
		AddTriggerEffect("Quest Objective : Complete");
		SetTriggerEffectParamInt("QuestID", questID);
		SetTriggerEffectParam("ObjectiveName", strObjectiveName);
	}

	public void TriggerEffect_ForbidAndDisableUnit(int playerID, string strUnit) {
		AddTriggerEffect("Forbid and Disable Unit");
		SetTriggerEffectParamInt("PlayerID", playerID);
		SetTriggerEffectParam("ProtoUnit", strUnit);
	}

	// -- Modify Unit

	public void TriggerEffect_ModifyUnit() {}



	// -- Modify Protounit

	public void TriggerEffect_ModifyProtounit(
		int playerID, 
		string strUnit, 
		ModifyProtoUnitFields field, 
		float delta) {
		// This overload always passes "Absolute" as the relativity. Use the five-argument form for
		// any other relativity string.
		TriggerEffect_ModifyProtounit(playerID, strUnit, field, delta, "Absolute");
	}


	public void TriggerEffect_ModifyProtounit(
		int playerID, 
		string strUnit, 
		ModifyProtoUnitFields field, 
		float delta, 
		string strRelativity) {
		AddTriggerEffect("Modify ProtoUnit");
		SetTriggerEffectParamInt("PlayerID", playerID);
		SetTriggerEffectParam("ProtoUnit", strUnit);
		// The enum is sent as its integer value, so reordering or renumbering
		// ModifyProtoUnitFields changes which field the engine receives.
		SetTriggerEffectParamInt("Field", (int)field);
		SetTriggerEffectParamFloat("Delta", delta);
		SetTriggerEffectParam("Relativity", strRelativity);
	}

	public void TriggerEffect_UnforbidAndEnableUnit(int playerID, string strUnit) {
		AddTriggerEffect("Unforbid and Enable Unit");
		SetTriggerEffectParamInt("PlayerID", playerID);
		SetTriggerEffectParam("ProtoUnit", strUnit);
	}

	public void TriggerEffect_SetPlayerDefeated(int playerID) {
		AddTriggerEffect("Set Player Defeated");
		SetTriggerEffectParamInt("Player", playerID);
	}

	public void TriggerEffect_PlayerDestroyAllUnits(int playerID) {
		AddTriggerEffect("Player Destroy All Units");
		SetTriggerEffectParamInt("Player", playerID);
	}

	public void TriggerEffect_PlayerDestroyAllBuildings(int playerID) {
		AddTriggerEffect("Player Destroy All Buildings");
		SetTriggerEffectParamInt("Player", playerID);
	}

	/// <summary>
	/// Booleans in these helpers, such as strFlashBool here, are passed as strings and set with
	/// SetTriggerEffectParam, not as C# bools.
	/// </summary>
	public void TriggerEffect_FlareMinimap(int playerID, float duration, string strPos, string strFlashBool) {
		AddTriggerEffect("Flare Minimap");
		SetTriggerEffectParamInt("PlayerID", playerID);
		SetTriggerEffectParamFloat("Duration", duration);
		SetTriggerEffectParam("Position", strPos);
		SetTriggerEffectParam("Flash", strFlashBool);
	}

	public void TriggerEffect_FlashUI(string strName, int flashLimit, float colorR, float colorG, float colorB) {
		AddTriggerEffect("Flash UI");
		SetTriggerEffectParam("Name", strName);
		SetTriggerEffectParamInt("FlashLimit", flashLimit);
		SetTriggerEffectParamFloat("ColorR", colorR);
		SetTriggerEffectParamFloat("ColorG", colorG);
		SetTriggerEffectParamFloat("ColorB", colorB);
	}

	public void TriggerEffect_CounterAddTimer(string strName, int startTime, int endTime, string strMsg, int eventID) {
		AddTriggerEffect("Counter:Add Timer");
		SetTriggerEffectParam("Name", strName);
		SetTriggerEffectParamInt("Start", startTime);
		SetTriggerEffectParamInt("Stop", endTime);
		SetTriggerEffectParam("Msg", strMsg);
		SetTriggerEffectParamInt("Event", eventID);
	}

	public void TriggerEffect_SetLighting(string setName, float fadeTime) {
		AddTriggerEffect("Set Lighting");
		SetTriggerEffectParam("SetName", setName);
		SetTriggerEffectParamFloat("FadeTime", fadeTime);
	}

	public void TriggerEffect_ArmyBuildBuilding(int armyPlayerID, int armyID, string strUnit, string strPos) {
		AddTriggerEffect("Army Build Building");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
		SetTriggerEffectParam("ProtoUnit", strUnit);
		SetTriggerEffectParam("DstPoint", strPos);
	}

	public void TriggerEffect_ArmyFlash(int armyPlayerID, int armyID, float duration) {
		AddTriggerEffect("Army Flash");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
		SetTriggerEffectParamFloat("Duration", duration);
	}

	public void TriggerEffect_ArmyConvert(int armyPlayerID, int armyID, int playerIDConvert) {
		AddTriggerEffect("Army Convert");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
		SetTriggerEffectParamInt("PlayerID", playerIDConvert);
	}

	public void TriggerEffect_ArmyMove(int armyPlayerID, int armyID, string strDestPos, string strBoolAttackMove) {
		AddTriggerEffect("Army Move");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
		SetTriggerEffectParam("DstPoint", strDestPos);
		SetTriggerEffectParam("AttackMove", strBoolAttackMove);
	}

	/// <summary>
	/// This is the same as the four-argument ArmyMove but also sets EventID. The shorter overload
	/// leaves that parameter unset.
	/// </summary>
	public void TriggerEffect_ArmyMove(int armyPlayerID, int armyID, string strDestPos, string strBoolAttackMove, int eventID) {
		AddTriggerEffect("Army Move");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
		SetTriggerEffectParam("DstPoint", strDestPos);
		SetTriggerEffectParam("AttackMove", strBoolAttackMove);
		SetTriggerEffectParamInt("EventID", eventID);
	}

	public void TriggerEffect_ArmyDeploy(int armyPlayerID, int armyID, string strUnit, string strPos, int count, string strBoolClear) {
		// This overload forwards a heading of 0, so deploying through it never sets a custom
		// facing.
		TriggerEffect_ArmyDeploy(armyPlayerID, armyID, strUnit, strPos, count, 0, strBoolClear);
	}

	public void TriggerEffect_ArmyDeploy(int armyPlayerID, int armyID, string strUnit, string strPos, int count, int heading, string strBoolClear) {
		AddTriggerEffect("Army Deploy");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
		SetTriggerEffectParam("ProtoName", strUnit);
		SetTriggerEffectParam("Location", strPos);
		SetTriggerEffectParamInt("Count", count);
		SetTriggerEffectParamInt("Heading", heading);
		SetTriggerEffectParam("Clear", strBoolClear);
	}

	public void TriggerEffect_ArmySetStance(int armyPlayerID, int armyID, string stanceStr) {
		AddTriggerEffect("Army Set Stance");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
		SetTriggerEffectParam("Stance", stanceStr);
	}

	public void TriggerEffect_Diplomacy(int player1ID, string strStatus, int player2ID) {
		AddTriggerEffect("Diplomacy");
		SetTriggerEffectParamInt("Player1", player1ID);
		SetTriggerEffectParam("Status", strStatus);
		SetTriggerEffectParamInt("Player2", player2ID);
	}

	/// <summary>
	/// This takes the same arguments as Diplomacy above and differs only in the effect name it
	/// adds.
	/// </summary>
	public void TriggerEffect_DiplomacyOneWay(int player1ID, string strStatus, int player2ID) {
		AddTriggerEffect("Diplomacy One Way");
		SetTriggerEffectParamInt("Player1", player1ID);
		SetTriggerEffectParam("Status", strStatus);
		SetTriggerEffectParamInt("Player2", player2ID);
	}

	public void TriggerEffect_GrantResources(int playerID, string strResource, int amount) {
		AddTriggerEffect("Grant Resources");
		SetTriggerEffectParamInt("PlayerID", playerID);
		SetTriggerEffectParam("ResName", strResource);
		SetTriggerEffectParamInt("Amount", amount);
	}

	public void TriggerEffect_RevealerCreate(int playerID, string strRevealerName, string strPos, float distLOS, string strBoolBlackmapOnly) {
		AddTriggerEffect("Revealer : Create");
		SetTriggerEffectParamInt("PlayerID", playerID);
		SetTriggerEffectParam("RevealerName", strRevealerName);
		SetTriggerEffectParam("RevealerLoc", strPos);
		SetTriggerEffectParamFloat("RevealerLOS", distLOS);
		SetTriggerEffectParam("BlackmapOnly", strBoolBlackmapOnly);
	}

	public void TriggerEffect_RevealerSetActiveState(string strRevealerName, string strBool) {
		AddTriggerEffect("Revealer : Set Active State");
		SetTriggerEffectParam("RevealerName", strRevealerName);
		SetTriggerEffectParam("ActiveState", strBool);
	}

	public void TriggerEffect_AIFunc(int playerID, string strFuncName, int parameter) {
		AddTriggerEffect("AI Func");
		SetTriggerEffectParamInt("PlayerID", playerID);
		SetTriggerEffectParam("FnName", strFuncName);
		SetTriggerEffectParamInt("Parameter", parameter);
	}

	public void TriggerEffect_UnitCreateMulti(int playerID, string strUnit, string strPos, int count, int heading) {
		// NOTE!  DO NOT re-define heading.
		AddTriggerEffect("Unit Create Multi");
		SetTriggerEffectParamInt("PlayerID", playerID);
		SetTriggerEffectParam("ProtoName", strUnit);
		SetTriggerEffectParam("Location", strPos);
		SetTriggerEffectParamInt("Count", count);
		SetTriggerEffectParamInt("Heading", heading);
	}

	public void TriggerEffect_UnitCreate(int playerID, string strUnit, string strPos) {
		AddTriggerEffect("Unit Create");
		SetTriggerEffectParamInt("PlayerID", playerID);
		SetTriggerEffectParam("ProtoName", strUnit);
		SetTriggerEffectParam("Location", strPos);
	}

	public void TriggerEffect_SetTechStatus(int playerID, int techID, int statusToSet) {
		AddTriggerEffect("Set Tech Status");
		SetTriggerEffectParamInt("PlayerID", playerID);
		SetTriggerEffectParamInt("TechID", techID);
		SetTriggerEffectParamInt("Status", statusToSet);
	}

	/// <summary>
	/// The trigger ID is stored under the key "EventID", the same key DisableTrigger uses.
	/// </summary>
	public void TriggerEffect_FireEvent(int triggerID) {
		AddTriggerEffect("Fire Event");
		SetTriggerEffectParamInt("EventID", triggerID);
	}

	public void TriggerEffect_RenderFogBlackMap(string boolShowFog, string boolShowBlackMap) {
		AddTriggerEffect("Render Fog/Black Map");
		SetTriggerEffectParam("Fog", boolShowFog);
		SetTriggerEffectParam("Black", boolShowBlackMap);
	}

	public void TriggerEffect_PlaySoundSet(string strSetName) {
		AddTriggerEffect("Play SoundSet");
		SetTriggerEffectParam("SetName", strSetName);
	}

	/// <summary>
	/// Unit references go through SetTriggerEffectParamUnit with a unit ID, not through the string
	/// or int setters.
	/// </summary>
	public void TriggerEffect_AttachEffect(int unitID, string filename) {
		AddTriggerEffect("Attach Effect");
		SetTriggerEffectParamUnit("SrcObject", unitID);
		SetTriggerEffectParam("Filename", filename);
	}

	public void TriggerEffect_DisableTrigger(int triggerID) {
		AddTriggerEffect("Disable Trigger");
		SetTriggerEffectParamInt("EventID", triggerID);
	}

	public void TriggerEffect_ArmyDestroy(int armyPlayerID, int armyID) {
		AddTriggerEffect("Army Destroy");
		SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
	}

	public void TriggerEffect_Destroy(int unitID) {
		AddTriggerEffect("Destroy");
		SetTriggerEffectParamUnit("SrcObject", unitID);
	}

	public void TriggerEffect_UnitGarrison(int unitID, int targetUnitID, int eventID) {
		AddTriggerEffect("Unit Garrison");
		SetTriggerEffectParamUnit("SrcObject", unitID);
		SetTriggerEffectParamUnit("DstObject", targetUnitID);
		SetTriggerEffectParamInt("EventID", eventID);
	}

	public void TriggerEffect_PlayerLOSChange(int playerID, string strBoolLOS, int otherPlayerID) {
		AddTriggerEffect("Player LOS Change");
		SetTriggerEffectParamInt("PlayerID", playerID);
		SetTriggerEffectParam("LOS", strBoolLOS);
		SetTriggerEffectParamInt("OtherPlayerID", otherPlayerID);
	}

	public void TriggerEffect_DamageUnitPercent(int unitID, float percent) {
		AddTriggerEffect("Damage Unit Percent");
		SetTriggerEffectParamUnit("SrcObject", unitID);
		SetTriggerEffectParamFloat("Percent", percent);
	}

	public void TriggerEffect_FlashUnits(int unitID, float duration) {
		AddTriggerEffect("Flash Units");
		SetTriggerEffectParamUnit("SrcObject", unitID);
		SetTriggerEffectParamFloat("Duration", duration);
	}

	public void TriggerEffect_PopupText(string strName, string strText, float xPos, float yPos) {
		AddTriggerEffect("Popup Text");
		SetTriggerEffectParam("Name", strName);
		SetTriggerEffectParam("Text", strText);
		SetTriggerEffectParamFloat("X", xPos);
		SetTriggerEffectParamFloat("Y", yPos);
	}

	// -----------------------------
	// Generic TriggerCondition Code
	// -----------------------------

	public void TriggerCondition_Timer(float seconds) {
		// As with the effects, each SetTriggerConditionParam call follows its AddTriggerCondition.
		AddTriggerCondition("Timer");
		SetTriggerConditionParamFloat("Seconds", seconds);
	}

	/// <summary>
	/// Comparison conditions take the operator as a string under "Op" together with a numeric
	/// threshold. For example, ("x", "&gt;=", 3) passes those three values through unchanged.
	/// </summary>
	public void TriggerCondition_QuestVarCheck(string strQuestVar, string strOp, int val) {
		AddTriggerCondition("Quest Var Check");
		SetTriggerConditionParam("QVName", strQuestVar);
		SetTriggerConditionParam("Op", strOp);
		SetTriggerConditionParamInt("Value", val);
	}

	public void TriggerCondition_PlayerUnitCount(int playerID, string strUnit, string strOp, int count) {
		AddTriggerCondition("Player Unit Count");
		SetTriggerConditionParamInt("PlayerID", playerID);
		SetTriggerConditionParam("ProtoUnit", strUnit);
		SetTriggerConditionParam("Op", strOp);
		SetTriggerConditionParamInt("Count", count);
	}

	public void TriggerCondition_PlayerPopulation(int playerID, string strOp, int count) {
		AddTriggerCondition("Player Population");
		SetTriggerConditionParamInt("PlayerID", playerID);
		SetTriggerConditionParam("Op", strOp);
		SetTriggerConditionParamInt("Count", count);
	}

	public void TriggerCondition_PlayerResource(int playerID, string strResource, string strOp, int amount) {
		AddTriggerCondition("Player Resource");
		SetTriggerConditionParamInt("PlayerID", playerID);
		SetTriggerConditionParam("ResName", strResource);
		SetTriggerConditionParam("Op", strOp);
		SetTriggerConditionParamInt("Amount", amount);
	}

	/// <summary>
	/// The area is centred on a unit given by ID, and units of strUnit owned by playerID within
	/// dist are compared to count.
	/// </summary>
	public void TriggerCondition_UnitsInArea(int unitID, int playerID, string strUnit, float dist, string strOp, int count) {
		AddTriggerCondition("Units In Area");
		SetTriggerConditionParamUnit("SrcObject", unitID);
		SetTriggerConditionParamInt("PlayerID", playerID);
		SetTriggerConditionParam("ProtoUnit", strUnit);
		SetTriggerConditionParamFloat("Dist", dist);
		SetTriggerConditionParam("Op", strOp);
		SetTriggerConditionParamInt("Count", count);
	}

	public void TriggerCondition_ArmyDistanceToPoint(int armyPlayerID, int armyID, string strPos, string strOp, float dist) {
		AddTriggerCondition("Army Distance To Point");
		SetTriggerConditionParamArmy("SrcArmy", armyPlayerID, armyID);
		SetTriggerConditionParam("DstPoint", strPos);
		SetTriggerConditionParam("Op", strOp);
		SetTriggerConditionParamFloat("Dist", dist);
	}

	public void TriggerCondition_IsDead(int unitID) {
		AddTriggerCondition("Is Dead");
		SetTriggerConditionParamUnit("SrcObject", unitID);
	}

	public void TriggerCondition_IsAlive(int unitID) {
		AddTriggerCondition("Is Alive");
		SetTriggerConditionParamUnit("SrcObject", unitID);
	}

	public void TriggerCondition_ArmyIsDead(int armyPlayerID, int armyID) {
		AddTriggerCondition("Army Is Dead");
		SetTriggerConditionParamArmy("SrcArmy", armyPlayerID, armyID);
	}

	public void TriggerCondition_PlayerLevel(int playerID, string strOp, int level) {
		AddTriggerCondition("Player Level");
		SetTriggerConditionParamInt("PlayerID", playerID);
		SetTriggerConditionParam("Op", strOp);
		SetTriggerConditionParamInt("Level", level);
	}

	public void TriggerCondition_PlayerIsBuilding(int playerID, string strUnit, string strOp, int count) {
		AddTriggerCondition("Player Is Building");
		SetTriggerConditionParamInt("PlayerID", playerID);
		SetTriggerConditionParam("ProtoUnit", strUnit);
		SetTriggerConditionParam("Op", strOp);
		SetTriggerConditionParamInt("Count", count);
	}

	public void TriggerCondition_PercentDamaged(int unitID, string strOp, float percent) {
		AddTriggerCondition("Percent Damaged");
		SetTriggerConditionParamUnit("SrcObject", unitID);
		SetTriggerConditionParam("Op", strOp);
		SetTriggerConditionParamFloat("Percent", percent);
	}

	/// <summary>
	/// The lighting choice runs first, then the enemy teams are set up, and the guardian changes
	/// come last.
	/// </summary>
	private void CommonMapSetup(bool bIsRepeat, bool bIsElite, bool bIsLegendary) {
		// When UseDayNigthCycle is true, a cycle is started and SetMapLighting is skipped
		// entirely, so any "lighting" variable is ignored.
		if(VariableGet("UseDayNigthCycle", false)) {
			SetDayNigthCycle(bIsRepeat);
		} else { 
			SetMapLighting(bIsRepeat);
		}
		
		// EnemyTeamID is a comma-separated list of 1-based team numbers, for example "2,3". A
		// missing value gives the empty default and goes straight to the fallback below.
		string enemyTeamList = VariableGet("EnemyTeamID", string.Empty);
		try {
			if(!string.IsNullOrEmpty(enemyTeamList)) {
				string[] teamList = enemyTeamList.Split(',');
				if(teamList.Length > 0) {
					// Convert.ToInt32 allows surrounding spaces, so "2, 3" also works, but an empty
					// or non-numeric entry such as "2,,3" throws here, before any team is set up.
					int[] enemyTeams = Array.ConvertAll(teamList, Convert.ToInt32);
					// SetupAiEnemy runs once per entry in list order, so a repeated entry such as
					// "2,2" sets up the same team twice.
					foreach(int enemyTeam in enemyTeams) {
            		    // The list is 1-based and teams are 0-based, so "2,3" sets up teams 1 and 2.
            		    int team = enemyTeam - 1;
            		    SetupAiEnemy(bIsRepeat, bIsElite, bIsLegendary, team);
            		}
				} else {
            		throw new Exception("Invalid EnemyTeamID");
        		}
			} else {
            	throw new Exception("Invalid EnemyTeamID");
        	}
		}
		catch(Exception) {
			// Any exception raised inside the try block leads here. A single default team then
			// gets set up.
			Info("There wasn't a vaild EnemyTeamID");
			// Team 1 here is already 0-based, so the fallback matches what a list of "2" would
			// produce.
			SetupAiEnemy(bIsRepeat, bIsElite, bIsLegendary, 1);
		}

        // Guardians are adjusted on every path, whichever branch the team setup took.
        ModifyGuardians(bIsLegendary);
	}

	/// <summary>
	/// The market manager is added for every difficulty, but the extra boosts are added only on
	/// repeat play.
	/// </summary>
	private void SetupAiEnemy(bool bIsRepeat, bool bIsElite, bool bIsLegendary, int teamId) {
		AddMarketManager(bIsRepeat, bIsLegendary, teamId);
		if(bIsRepeat) {
			AddSpecialEnemyBoosts(bIsElite, bIsLegendary, teamId);
		}
	}

	/// <summary>
	/// All guardian changes target player 0's units. Legendary touches only the raider chief, while
	/// other games change the four other guardian types instead.
	/// </summary>
	private void ModifyGuardians(bool bIsLegendary) {
    	if (bIsLegendary) {
    		// The health value passed here is 1200, and the first DPS argument is 2.0 as in the
    		// other guardians, but the next two arguments are 1.0 instead of 2.0.
    		UtilsCT_ModifyUnitHealth(0, "Nugget_Npc_RaiderChief", 1200.0f);
    		UtilsCT_ModifyUnitMeleeDPS(0, "Nugget_Npc_RaiderChief", 2.0f, 1.0f, 1.0f, 1.0f);
		} else {
			UtilsCT_ModifyUnitHealth(0, "Nugget_Npc_Hippikon", 2500.0f);
    		UtilsCT_ModifyUnitMeleeDPS(0, "Nugget_Npc_Hippikon", 2.0f, 2.0f, 2.0f, 1.0f);
			UtilsCT_ModifyUnitHealth(0, "Nugget_Npc_GuardWolf", 800.0f);
    		UtilsCT_ModifyUnitMeleeDPS(0, "Nugget_Npc_GuardWolf", 2.0f, 2.0f, 2.0f, 1.0f);
			UtilsCT_ModifyUnitHealth(0, "Nugget_Npc_BanditArcher", 800.0f);
    		UtilsCT_ModifyUnitMeleeDPS(0, "Nugget_Npc_BanditArcher", 2.0f, 2.0f, 2.0f, 1.0f);
			UtilsCT_ModifyUnitHealth(0, "Nugget_Npc_BadariSlinger", 800.0f);
    		UtilsCT_ModifyUnitMeleeDPS(0, "Nugget_Npc_BadariSlinger", 2.0f, 2.0f, 2.0f, 1.0f);
		}
	}
	
	/// <summary>
	/// An explicit "lighting" variable always wins. Without one, only repeat play picks a random
	/// set, and a first play applies no lighting set here.
	/// </summary>
	private void SetMapLighting(bool bIsRepeat) {
		string LightSet = VariableGet("lighting", "");
		if(string.IsNullOrEmpty(LightSet)) {
			if(bIsRepeat) {
				// Each value from 1 to 4 maps to one time of day. The default case is taken only
				// if RandInt returns a number outside 1 to 4.
				switch (RandInt(1, 4)) {
					case 1:
						// The region is compared case-insensitively, so "minoan crete" also gets
						// "MinoanMorning". Every other region gets "Morning".
						LightSet = string.Compare(this.region, "Minoan Crete", StringComparison.OrdinalIgnoreCase) == 0 ? "MinoanMorning" : "Morning";
						break;
			
					case 2:
						LightSet = "Noon";
						break;
			
					case 3:
						LightSet = "Afternoon";
						break;
			
					case 4:
						LightSet = "Evening";
						break;
			
					default:
						LightSet = "INVALID";
						break;
				}
			
				Info("SetMapLighting: Random: LightSet:[" + LightSet + "]");
				SetLightingSet(LightSet);
			}
		} else {
			// The variable's text is used exactly as given, on both first and repeat play.
			Info("SetMapLighting: NonRandom: LightSet:[" + LightSet + "]");
			SetLightingSet(LightSet);
		}

	}
	
	private void SetDayNigthCycle(bool bIsRepeat) {
		// A first play always starts at time of day 1, while repeat play picks a start between 1
		// and 4.
		int startingTod = bIsRepeat ? RandInt(1, 4) : 1;
		Info("SetDayNigthCycle: StartingTod:[" + startingTod + "]");
		// The three numbers after the start value are fixed arguments passed to the cycle helper
		// unchanged.
		UtilsCT_StartDayNightCycle(startingTod, 120, 230, 350);
	}
	
	/// <summary>
	/// Only the fifth argument differs: 800 for legendary (whether repeat or not), 500 for repeat,
	/// and 350 for a first play.
	/// </summary>
	private void AddMarketManager(bool bIsRepeat, bool bIsLegendary, int nTeam) {
		if(bIsLegendary) {
			UtilsEC_AddMarketManager(nTeam, 1500, 1000, -1000, 800, 20.0f);
		} else { 
			if(bIsRepeat) {
				UtilsEC_AddMarketManager(nTeam, 1500, 1000, -1000, 500, 20.0f);
			} else { 
				UtilsEC_AddMarketManager(nTeam, 1500, 1000, -1000, 350, 20.0f);
			}
		}
	}
	
	/// <summary>
	/// Legendary is checked before repeat, so legendary settings win even when bIsRepeat is also
	/// true. Elite matters only in the repeat branch.
	/// </summary>
	private void AddDPSHandlers(bool bIsRepeat, bool bIsElite, bool bIsLegendary, int nTeam) {
		// Player IDs start at 1, so player 0 is never treated as an enemy. A player counts only if
		// it is on nTeam and is not human.
		for(int playerID = 1; playerID < cNumberPlayers; playerID++) {
			if((GetPlayerTeam(playerID) == nTeam) && !IsPlayerHuman(playerID)) {
				Info("SetEnemyDPSHandlers: player:[" + playerID + "] team: [" + nTeam + "]");
				// The melee and ranged unit lists are fetched once per enemy player and reused for
				// every human opponent below.
				List<string> meleeList = UtilsCH_GetMilitaryByAttackType(playerID, UnitAttackInfo.Melee);
				List<string> rangedList = UtilsCH_GetMilitaryByAttackType(playerID, UnitAttackInfo.Ranged);
			
				// This loop starts at 0 and runs the whole block once per human player found. That
				// includes the ModifyUnitDPS calls, which therefore run once for each human.
				for(int i = 0 ; i < cNumberPlayers ; i++) { 
					if(IsPlayerHuman(i)) {
						if(bIsLegendary) {
							// Ranged calls pass an extra false, while melee calls leave that
							// argument at its default. Each tier mirrors its melee settings for
							// ranged units.
							UtilsCT_ModifyUnitDPS(playerID, meleeList, -0.2f, -0.2f, -0.2f, -0.2f);
							UtilsCT_ModifyUnitDPS(playerID, rangedList, -0.2f, -0.2f, -0.2f, -0.2f, false);
							// Each toggle pairs an amount with a population value for this enemy
							// and human pair. Legendary uses 0.1 at 30, 40 and 50, then 0.2 at 80,
							// 120, 160 and 180.
							UtilsCT_SetDPSPopCheckToggle(0.1f, meleeList, playerID, i, 30);
							UtilsCT_SetDPSPopCheckToggle(0.1f, meleeList, playerID, i, 40);
							UtilsCT_SetDPSPopCheckToggle(0.1f, meleeList, playerID, i, 50);
							UtilsCT_SetDPSPopCheckToggle(0.2f, meleeList, playerID, i, 80);
							UtilsCT_SetDPSPopCheckToggle(0.2f, meleeList, playerID, i, 120);
							UtilsCT_SetDPSPopCheckToggle(0.2f, meleeList, playerID, i, 160);
							UtilsCT_SetDPSPopCheckToggle(0.2f, meleeList, playerID, i, 180);
							UtilsCT_SetDPSPopCheckToggle(0.1f, rangedList, playerID, i, 30, false);
							UtilsCT_SetDPSPopCheckToggle(0.1f, rangedList, playerID, i, 40, false);
							UtilsCT_SetDPSPopCheckToggle(0.1f, rangedList, playerID, i, 50, false);
							UtilsCT_SetDPSPopCheckToggle(0.2f, rangedList, playerID, i, 80, false);
							UtilsCT_SetDPSPopCheckToggle(0.2f, rangedList, playerID, i, 120, false);
							UtilsCT_SetDPSPopCheckToggle(0.2f, rangedList, playerID, i, 160, false);
							UtilsCT_SetDPSPopCheckToggle(0.2f, rangedList, playerID, i, 180, false);
						} else if(bIsRepeat) {
							// For example, elite repeat play applies -0.5 to all four arguments,
							// while plain repeat play applies -0.2.
							float damagePenalty = bIsElite ? -0.5f : -0.2f;
							UtilsCT_ModifyUnitDPS(playerID, meleeList, damagePenalty, damagePenalty, damagePenalty, damagePenalty);
							UtilsCT_ModifyUnitDPS(playerID, rangedList, damagePenalty, damagePenalty, damagePenalty, damagePenalty, false);
							UtilsCT_SetDPSPopCheckToggle(0.1f, meleeList, playerID, i, 30);
							UtilsCT_SetDPSPopCheckToggle(0.05f, meleeList, playerID, i, 40);
							UtilsCT_SetDPSPopCheckToggle(0.05f, meleeList, playerID, i, 50);
							UtilsCT_SetDPSPopCheckToggle(0.1f, rangedList, playerID, i, 30, false);
						    UtilsCT_SetDPSPopCheckToggle(0.05f, rangedList, playerID, i, 40, false);
						    UtilsCT_SetDPSPopCheckToggle(0.05f, rangedList, playerID, i, 50, false);
							UtilsCT_SetDPSPopCheckToggle(0.1f, meleeList, playerID, i, 80);
							UtilsCT_SetDPSPopCheckToggle(0.1f, meleeList, playerID, i, 120);
							UtilsCT_SetDPSPopCheckToggle(0.1f, meleeList, playerID, i, 160);
							UtilsCT_SetDPSPopCheckToggle(0.1f, rangedList, playerID, i, 80, false);
							UtilsCT_SetDPSPopCheckToggle(0.1f, rangedList, playerID, i, 120, false);
							UtilsCT_SetDPSPopCheckToggle(0.1f, rangedList, playerID, i, 160, false);
						} else { 
							// A first play gets the larger flat -0.3 penalty, and its toggles
							// start later, at 40, then 50, 60 and 70, with none above 70.
							UtilsCT_ModifyUnitDPS(playerID, meleeList, -0.3f, -0.3f, -0.3f, -0.3f);
							UtilsCT_ModifyUnitDPS(playerID, rangedList, -0.3f, -0.3f, -0.3f, -0.3f, false);
							UtilsCT_SetDPSPopCheckToggle(0.1f, meleeList, playerID, i, 40);
							UtilsCT_SetDPSPopCheckToggle(0.05f, meleeList, playerID, i, 50);
							UtilsCT_SetDPSPopCheckToggle(0.05f, meleeList, playerID, i, 60);
							UtilsCT_SetDPSPopCheckToggle(0.1f, meleeList, playerID, i, 70);
							UtilsCT_SetDPSPopCheckToggle(0.1f, rangedList, playerID, i, 40, false);
							UtilsCT_SetDPSPopCheckToggle(0.05f, rangedList, playerID, i, 50, false);
							UtilsCT_SetDPSPopCheckToggle(0.05f, rangedList, playerID, i, 60, false);
							UtilsCT_SetDPSPopCheckToggle(0.1f, rangedList, playerID, i, 70, false);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// This overload always requests the timed age-ups by passing true for upgradeTech.
	/// </summary>
	private void AddSpecialEnemyBoosts(bool bIsElite, bool bIsLegendary, int nTeam) {
		AddSpecialEnemyBoosts(bIsElite, bIsLegendary, nTeam, true);
	}
	
	/// <summary>
	/// It is called only on repeat play through SetupAiEnemy. Each non-human player on nTeam gets
	/// the fortress health change, then the legendary tower changes, the wall and tower techs, and
	/// the timed age-ups.
	/// </summary>
	private void AddSpecialEnemyBoosts(bool bIsElite, bool bIsLegendary, int nTeam, bool upgradeTech) {
		for(int playerID = 1; playerID < cNumberPlayers; playerID++) { 
			if((GetPlayerTeam(playerID) == nTeam) && !IsPlayerHuman(playerID)) {
				// Every matching enemy gets 15000 here regardless of difficulty. Legendary also
				// sets the fortress's four ranged DPS arguments to 0.
				UtilsCT_ModifyUnitHealth(playerID, UtilsCH_GetFortress(playerID), 15000);
				if(bIsLegendary) {
					UtilsCT_ModifyUnitRangedDPS(playerID, UtilsCH_GetFortress(playerID), 0, 0, 0, 0);
				}
			
				if(bIsLegendary) {
					UtilsCT_ModifyUnitHealth(playerID, UtilsCH_GetGuardtower(playerID), 5000);
					UtilsCT_ModifyUnitRangedDPS(playerID, UtilsCH_GetGuardtower(playerID), 0, 0, 0, 0);
				}

				// The SetWallsAndTowersToAgeS variable takes precedence. When it is true, the
				// elite and legendary age-4 path below is skipped even on those difficulties.
				if(VariableGet("SetWallsAndTowersToAgeS", false)) {
					SetWallsAndTowersToAgeS(playerID);
				} else if(bIsElite || bIsLegendary) {
					// Bump the towers and walls from age 1 to age 4. 
            		CreateTrigger("p" + playerID + "setWallsAndTowersToAge4", true, true);
					// The trigger created just above has the player ID in its name, for example
					// "p3setWallsAndTowersToAge4" for player 3. This loop then adds eight effects
					// to it: a wall tech and a tower tech for each of ages 1 to 4.
					for(int age = 1; age <= 4; age++) {
	            		TriggerEffect_SetTechStatus(playerID, UtilsCH_GetMiscTechByTypeAndAge(playerID, MiscTechType.TechWAL, age), m_TechStatusActive);
	    				TriggerEffect_SetTechStatus(playerID, UtilsCH_GetMiscTechByTypeAndAge(playerID, MiscTechType.TechTOW, age), m_TechStatusActive);
	        		}
				}

				// When this is false, no age-up is scheduled, but the fortress, tower and wall
				// changes above still apply.
				if(upgradeTech) { 
					// Set enemy teams to level/age up
        			float delay_t1 = 480;
        			// These are the non-legendary delays. The legendary branch below replaces all
        			// four, for example 1800 becomes 900.
        			float delay_t2 = 900;
        			float delay_t3 = 1200;
        			float delay_t4 = 1800;

        			if (bIsLegendary) {          // Cut the times in half if it is legendary
        			    delay_t1 = 240;
        			    delay_t2 = 450;
        			    delay_t3 = 600;
        			    delay_t4 = 900;
        			}
					
					// Each level gets its own set and delay, so the player reaches level 1 first
					// and steps up to 4 as each delay passes.
					TechLevelSet TL1 = new TechLevelSet(1);
            		TechLevelSet TL2 = new TechLevelSet(2);
            		TechLevelSet TL3 = new TechLevelSet(3);
            		TechLevelSet TL4 = new TechLevelSet(4);

            		UtilsCH_UpgradeTech(playerID, TL1, delay_t1, true);             // Sets *at least* Level 1
            		UtilsCH_UpgradeTech(playerID, TL2, delay_t2, true);             // Sets *at least* Level 2
            		UtilsCH_UpgradeTech(playerID, TL3, delay_t3, true);             // Sets *at least* Level 3
            		UtilsCH_UpgradeTech(playerID, TL4, delay_t4, true);             // Sets Level 4
				}
			}
		}
	}
	
	/// <summary>
	/// A single trigger per player, named "p" plus the ID plus "setWallsAndTowersToAgeS", holds all
	/// seven tech changes.
	/// </summary>
	private void SetWallsAndTowersToAgeS(int playerId) {
		// The trigger must exist before the effects below are added, because they are placed after
		// this call.
		CreateTrigger("p" + playerId + "setWallsAndTowersToAgeS", true, true);
		TriggerEffect_SetTechStatus(playerId, (int)StandardWallTechsAndBuildings.Projects.TechWALAge1, m_TechStatusActive);
		TriggerEffect_SetTechStatus(playerId, (int)StandardWallTechsAndBuildings.Projects.TechWALAge2, m_TechStatusActive);
		TriggerEffect_SetTechStatus(playerId, (int)StandardWallTechsAndBuildings.Projects.TechTOWAge1, m_TechStatusActive);

		// Only walls for ages 3 to 5 depend on the civilization: Minoan players get the Minoan
		// versions. Both branches set the same age-4 tower tech.
		if(UtilsCH_IsCivMatching(playerId, (int)CivID.Minoan)) {
			TriggerEffect_SetTechStatus(playerId, (int)MinoanWallTechsAndBuildings.Projects.TechWALAge3Minoan, m_TechStatusActive);
			TriggerEffect_SetTechStatus(playerId, (int)MinoanWallTechsAndBuildings.Projects.TechWALAge4Minoan, m_TechStatusActive);
			TriggerEffect_SetTechStatus(playerId, (int)MinoanWallTechsAndBuildings.Projects.TechWALAge5Minoan, m_TechStatusActive);
			TriggerEffect_SetTechStatus(playerId, (int)TowerTechsAndBuildings.Projects.TechTOWAge4Crete, m_TechStatusActive);
		} else {
			TriggerEffect_SetTechStatus(playerId, (int)StandardWallTechsAndBuildings.Projects.TechWALAge3, m_TechStatusActive);
			TriggerEffect_SetTechStatus(playerId, (int)StandardWallTechsAndBuildings.Projects.TechWALAge4, m_TechStatusActive);
			TriggerEffect_SetTechStatus(playerId, (int)StandardWallTechsAndBuildings.Projects.TechWALAge5, m_TechStatusActive);
			TriggerEffect_SetTechStatus(playerId, (int)TowerTechsAndBuildings.Projects.TechTOWAge4Crete, m_TechStatusActive);
		}
	}
	
	/// <summary>
	/// This sets the player to the given age, optionally through the tech-level helper, and then
	/// adds a run-once trigger that marks each age tech from 2 up to that age as active.
	/// </summary>
	private void ForcePlayerAgeUp(int playerId, int age, bool upgradeTech) {
		if (upgradeTech) {
			// This upgrade runs with no delay, and it happens even when age is below 1, because
			// the age check comes after it.
			TechLevelSet techLevels = new TechLevelSet(age);
    		UtilsCH_UpgradeTech(playerId, techLevels, 0.0f);                     // Sets to age X
		}
		
		// Below age 1 no trigger is created. Age 1 creates the trigger, but the loop adds nothing
		// because idx starts at 2.
		if (age < 1) {
			return;
		}
		
		// For example, age 3 for player 2 gives "UtilsCeleste_Force_Age_3_P2", so each player and
		// age pair gets its own name.
		string tmpname = "UtilsCeleste_Force_Age_" + age + "_P" + playerId;
		        
		// The OnlyOnce run mode is passed as its integer value, as CreateTrigger takes it here.
		CreateTrigger(tmpname, true, true, false, (int)TriggerRunMode.OnlyOnce);
		// For age 3, idx takes the values 2 and 3, so two age techs are set active.
		for(int idx = 2; idx <= age; idx++) {             
			// Egyptian players break out on the first pass and get no age tech effects. Minoan
			// players break out only when age is 2, so a Minoan at age 3 still gets the techs for
			// 2 and 3.
			if(UtilsCH_IsCivMatching(playerId, (int)CivID.Egyptian) ||
				(age == 2 && UtilsCH_IsCivMatching(playerId, (int)CivID.Minoan))) {
			    break;
			}
			
			TriggerEffect_SetTechStatus(playerId, UtilsCH_GetAgeTechID(playerId, idx), m_TechStatusActive);           // SetTechStatus to Completed     
		}                  
	}

	/// <summary>
	/// Each call creates eleven new Class objects and stores them in these fields, replacing any
	/// that were stored before. The strings are passed to Class exactly as written.
	/// </summary>
	private void createRandomMapClasses() {
    	mClassPlayer = new Class("player");
    	mClassCliff = new Class("cliff");
    	mClassForest = new Class("forest");
    	mQuestTargetClass = new Class("questTargets");
    	mClassHill = new Class("hill");
    	mClassIsland = new Class("Island");
    	mClassLake = new Class("lake");
    	mClassMineCluster = new Class("mine cluster");
    	mClassSpawner = new Class("spawner");
    	mClassPath = new Class("path");
    	mClassDangerousAndHerdable = new Class("dangerous and herdables");
	}
}

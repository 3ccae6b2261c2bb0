/*
 * Builds the scenario-based map for RMScript. Main reads the scenarioFile variable and stops with
 * a failure status if it is empty; otherwise it loads that scenario, passes unit lists to
 * UtilsCT_makePlayerLegendary for players 2 to 4, places the fortress and its triggers, the
 * fighter groups, a transport pickup point and a naval patrol, and then places external objects.
 * The create* helpers configure Area objects from their arguments, attach the given constraints
 * and build them, and some stop after repeated failures. createForest and createCliffs keep their
 * last area in mForest or mBigCliff and can derive mInsideOasis or mInsideCanyon from it.
 */
using System.Collections.Generic;       // Enable use of Lists.

// Clone this script and alter as you wish . . .
//==============================================================================
// RMScript
//==============================================================================
public partial class RMScript : RandomMap
{
   //==============================================================================
   // createMapConstraints
   //==============================================================================
   private void createMapConstraints(float avoidForestDist, float avoidHillDist, float berryVsForestDist, float bigForestVsBigForestDist, 
      float cliffAvoidWaterDist, float dangerousVsDangerousDist, float dangerousVsForestDist, float deerPlayerGroupingConstraint, float deerVsDeerDist, 
      float farPlayerConstraintDist, float fishVsFishDist, float forestAvoidWaterDist, float forestPlayerGroupingConstraintDist, float forestVsForestDist, 
      float goldVsGoldDist, float playerConstraintDist, float predatorVsForestDist, float predatorVsPredatorDist, float questTargetConstraintDist, 
      float shortAvoidCliffDist, float stoneVsStoneDist, int settingMapSize)
   {
      // Always	avoid
      mAvoidAll = new TypeDistanceConstraint("avoid all", "all", cAvoidAllDist);
      // These five water constraints share the "Land" terrain name and differ only in distance.
      // cliffAvoidWaterDist and forestAvoidWaterDist come from the caller; the others are class
      // constants.
      mAvoidWater = new TerrainDistanceConstraint("avoid water", "Land", false, cAvoidWaterDist);
      mBigForestAvoidWater = new TerrainDistanceConstraint("big forest avoid water", "Land", false, cBigForestAvoidWaterDist);
      mCliffAvoidWater = new TerrainDistanceConstraint("cliff avoid water", "Land", false, cliffAvoidWaterDist);      // Bump this one up to be grounded
      mOuterForestAvoidWater = new TerrainDistanceConstraint("outer forest avoid water", "Land", false, cOuterForestAvoidWaterDist);
      mForestAvoidWater = new TerrainDistanceConstraint("forest avoid water", "Land", false, forestAvoidWaterDist);
      // This uses the same "Land" name as the constraints above but passes true where they pass
      // false.
      mAvoidLand = new TerrainDistanceConstraint("land constraint", "Land", true, cAvoidLandDist);
      // The three cliff constraints share mClassCliff and differ only in distance; only
      // shortAvoidCliffDist is set by the caller.
      mAvoidCliff = new ClassDistanceConstraint("avoid cliff", mClassCliff, cAvoidCliffDist);     // Bumping this up to be outside cliff areas.
      mForestAvoidCliff = new ClassDistanceConstraint("forest avoid cliff", mClassCliff, cForestAvoidCliffDist);
      mShortAvoidCliff = new ClassDistanceConstraint("short avoid cliff", mClassCliff, shortAvoidCliffDist);    // Generally bumping this up to help with getting gold on other side of cliffs

      // Original Groupings
      mForestPlayerGroupingConstraint = new ClassDistanceConstraint("forest player grouping constraint", mClassPlayer, forestPlayerGroupingConstraintDist);
      // Unlike forestPlayerGroupingConstraintDist, this oasis grouping distance is a constant and
      // can't be tuned per call.
      mOasisForestPlayerGroupingConstraint = new ClassDistanceConstraint("Oasis forest player grouping constraint", mClassPlayer, cOasisForestPlayerGroupingDist); 
      
      // Player-class constraints at several ranges: playerConstraintDist and
      // farPlayerConstraintDist come from the caller, and cMediumPlayerDist is fixed.
      mPlayerConstraint = new ClassDistanceConstraint("keep away from the player", mClassPlayer, playerConstraintDist);
      mFarPlayerConstraint = new ClassDistanceConstraint("keep away from the player long", mClassPlayer, farPlayerConstraintDist);
      // Both quest constraints use mQuestTargetClass; the near distance is a parameter and the far
      // one is cQuestTargetFarDist.
      mQuestTargetConstraint = new ClassDistanceConstraint("quest target constraint", mQuestTargetClass, questTargetConstraintDist);
      mQuestTargetConstraintFar = new ClassDistanceConstraint("quest target constraint far", mQuestTargetClass, cQuestTargetFarDist);
      mCliffPlayerGroupingConstraint = new ClassDistanceConstraint("cliff player grouping constraint", mClassPlayer, cCliffPlayerGroupingDist);
      mDeerPlayerGroupingConstraint = new ClassDistanceConstraint("deer player grouping constraint", mClassPlayer, deerPlayerGroupingConstraint);
      mMediumPlayerConstraint = new ClassDistanceConstraint("keep away from the player medium", mClassPlayer, cMediumPlayerDist);

      // For minimizing the time waiting to remove the grouping distance for mine spawns
      mMinePlayerGroupingConstraint = new ClassDistanceConstraint("Mine player grouping constraint", mClassPlayer, cMinePlayerDist);
      // Type constraints take a type name string such as "resource" or "BerryBush" instead of a
      // Class object.
      mForestVsResources = new TypeDistanceConstraint("forest", "resource", cForestVsResourcesDist);
      mBerryVsBerry = new TypeDistanceConstraint("berry vs berry", "BerryBush", cBerryVsBerryDist);
      mBerryVsForest = new ClassDistanceConstraint("berry vs forest", mClassForest, berryVsForestDist);
      mCliffVscliff = new ClassDistanceConstraint("cliff vs cliff", mClassCliff, cCliffVsCliffDist);
      mCliffVsForest = new ClassDistanceConstraint("cliff vs forest", mClassForest, cCliffVsForestDist);
      mForestVsForest = new ClassDistanceConstraint("forest vs forest", mClassForest, forestVsForestDist);
      mOuterForestVsForest = new ClassDistanceConstraint("outer forest vs forest", mClassForest, cOuterForestVsForestDist);
      mBigForestVsBigForest = new ClassDistanceConstraint("bigForest vs bigForest", mClassForest, bigForestVsBigForestDist);
      mGoldVsGold = new TypeDistanceConstraint("gold vs gold", "MineGold", goldVsGoldDist);
      mStoneVsStone = new TypeDistanceConstraint("stone vs stone", "MineStone", stoneVsStoneDist);
      mAvoidHills = new ClassDistanceConstraint("hill v hill", mClassHill, avoidHillDist);
      // huntableType and predatorType are read when this runs, so they must already hold the
      // intended names; assigning them later does not change these two constraints.
      mDeerVsDeer = new TypeDistanceConstraint("deer vs deer", huntableType, deerVsDeerDist);
      mDeerVsGold = new TypeDistanceConstraint("deer vs gold", "gold", cDeerVsGoldDist);
      mDeerVsGold.SetBufferDistance(cDeerVsGoldBufferDist);        // Giving a little while to navigate to it before it's instantiated.
      mDeerVsStone = new TypeDistanceConstraint("deer vs stone", "stone", cDeerVsStoneDist);
      mDeerVsStone.SetBufferDistance(cDeerVsStoneBufferDist);        // Giving a little while to navigate to it before it's instantiated.
      mDeerVsTree = new TypeDistanceConstraint("deer vs tree", "tree", cDeerVsTreeDist);
      mDeerVsTree.SetBufferDistance(cDeerVsTreeBufferDist);        // Giving a little while to navigate to it before it's instantiated.
      mLakeVsLake = new ClassDistanceConstraint("lake vs lake", mClassLake, cLakeVsLakeDist);
      mPredatorVsPredator = new TypeDistanceConstraint("predator vs predator", predatorType, predatorVsPredatorDist);
      mPredatorVsForest = new ClassDistanceConstraint("predator vs forest", mClassForest, predatorVsForestDist);
      mDangerousVsDangerous = new ClassDistanceConstraint("dangerous vs dangerous", mClassDangerousAndHerdable, dangerousVsDangerousDist);
      mDangerousVsForest = new ClassDistanceConstraint("dangerous vs forest", mClassForest, dangerousVsForestDist);
      mFishVsFish = new TypeDistanceConstraint("fish vs fish", "Resource_Fish", fishVsFishDist);
      mFishNearShore = new TerrainMaxDistanceConstraint("fish Near Shore", "Land", true, cFishNearShoreDist);
      // The box is given in map fractions from 0.05 to 0.95 on both axes, so on a 640-meter map it
      // leaves a 32-meter margin on each side.
      mFishAvoidEdgeOfMap = new BoxConstraint("FishAvoidEdgeOfMap", 0.05f, 0.05f, 0.95f, 0.95f);
      mAvoidForest = new ClassDistanceConstraint("avoid forest", mClassForest, avoidForestDist);
      // The distance grows with map size. With a base of 40, a factor of 10 and settingMapSize 2,
      // it is 40 + 20 = 60.
      mMinesAvoidPlayers = new ClassDistanceConstraint("Mines Avoid Players", mClassPlayer, cMinesAvoidPlayers + cMinesAvoidPlayersMapFactor * settingMapSize);
   }

   //==============================================================================
   // createForest
   //==============================================================================
   private void createForest(List<Constraint> constraints, string name, int desiredForests, float minFraction, float maxFraction, string forestTypeName, float density, 
      float clumpiness, float brush, int minBlobs, int maxBlobs, float minBlobDistance, float maxBlobDistance, float coherence, int smoothDistance, 
      float xLocFraction, float zLocFraction, bool bCreateOasisDistConstraint, float oasisDist, bool bAddToClass)
   {
      // Counts failed builds in a row. A success resets it, so the loop gives up only after five
      // consecutive failures and may leave fewer than desiredForests built.
      int forestsCreationFails = 0;

      for (int i = 0; i < desiredForests; i++)
      {
         // Every pass reuses the shared mForest field, so after the loop it holds the last area
         // tried, whether or not it built. Names get the index appended: name "grove" gives
         // "grove0", "grove1".
         mForest = new Area(name + i);
         mForest.SetWarnFailure(false);
         // A negative x or z fraction skips SetLocation, so callers pass -1 for an unplaced
         // forest.
         if ((xLocFraction >= 0.0f) && (zLocFraction >= 0.0f))
            mForest.SetLocation(xLocFraction, zLocFraction);

         mForest.SetSize(minFraction, maxFraction);
         mForest.SetForestType(forestTypeName);
         mForest.SetForestDensity(density);
         mForest.SetForestClumpiness(clumpiness);
         mForest.SetForestUnderbrush(brush);
         mForest.SetMinBlobs(minBlobs);
         mForest.SetMaxBlobs(maxBlobs);
         mForest.SetMinBlobDistance(minBlobDistance);
         mForest.SetMaxBlobDistance(maxBlobDistance);
         mForest.SetCoherence(coherence);
         mForest.SetSmoothDistance(smoothDistance);
         
         // Only with bAddToClass true does the forest join mClassForest, which the forest-class
         // constraints such as mForestVsForest and mAvoidForest are built on.
         if (bAddToClass == true)
            mForest.AddToClass(mClassForest);

         if (constraints != null)
         {
            foreach (Constraint c in constraints)
               mForest.AddConstraint(c);
         }

         // The result feeds the failure count and nothing else; a failed forest is not retried.
         bool forestCreated = mForest.Build();
         if (forestCreated == false)
         {
            forestsCreationFails++;
            // This returns from the whole method, so the mInsideOasis step below is skipped for
            // that last failed forest.
            if (forestsCreationFails >= 5)
               return;
         }
         else
            forestsCreationFails = 0;

         // The constraint is rebuilt on every pass, so only the last forest's survives in
         // mInsideOasis. It is made even when that forest failed to build.
         if (bCreateOasisDistConstraint == true)
            mInsideOasis = new AreaMaxDistanceConstraint(name + " Constraint", mForest, oasisDist);
      }
   }

   //==============================================================================
   // createSingleForest
   //==============================================================================
   private bool createSingleForest(List<Constraint> constraints, string name, float minFraction, float maxFraction, string forestTypeName, float density, 
      float clumpiness, float brush, int minBlobs, int maxBlobs, float minBlobDistance, float maxBlobDistance, float coherence, int smoothDistance, 
      float xLocFraction, float zLocFraction)
   {
      // This does the same setup as one pass of createForest but uses a local area, always joins
      // mClassForest and returns the Build result so the caller can retry.
      Area forest = new Area(name);
      forest.SetWarnFailure(false);
      if ((xLocFraction >= 0.0f) && (zLocFraction >= 0.0f))
         forest.SetLocation(xLocFraction, zLocFraction);
      forest.SetSize(minFraction, maxFraction);
      forest.SetForestType(forestTypeName);
      forest.SetForestDensity(density);
      forest.SetForestClumpiness(clumpiness);
      forest.SetForestUnderbrush(brush);
      forest.SetMinBlobs(minBlobs);
      forest.SetMaxBlobs(maxBlobs);
      forest.SetMinBlobDistance(minBlobDistance);
      forest.SetMaxBlobDistance(maxBlobDistance);
      forest.SetCoherence(coherence);
      forest.SetSmoothDistance(smoothDistance);
      forest.AddToClass(mClassForest);

      if (constraints != null)
      {
         foreach (Constraint c in constraints)
            forest.AddConstraint(c);
      }

      return forest.Build();
   }

   //==============================================================================
   // createPlayerForests
   //==============================================================================
   private void createPlayerForests(int settingMapResources, List<Constraint> additionalConstraints)
   {
      // One list serves every player: it is filled at the top of each pass and cleared at the end
      // so that one player's constraints never reach the next.
      List<Constraint> forestConstraints = new List<Constraint>();
      float minForestFraction;
      float maxForestFraction;
      // Any value other than 2 or 1, including ones out of range, gets the poor sizes.
      if (settingMapResources == 2)	// Rich Start
      {
         // Sizes are given in tiles and converted to the fraction form that SetSize takes.
         minForestFraction = RandomMap.AreaTilesToFraction(250);	// Rich: 250
         maxForestFraction = RandomMap.AreaTilesToFraction(280);	// Rich: 280
      }
      else if (settingMapResources == 1)	// Avg Start
      {
         minForestFraction = RandomMap.AreaTilesToFraction(200);	// Avg: 200
         maxForestFraction = RandomMap.AreaTilesToFraction(220);	// Avg: 220
      }
      else	// Poor Start
      {
         minForestFraction = RandomMap.AreaTilesToFraction(120);	// Poor: 120
         maxForestFraction = RandomMap.AreaTilesToFraction(150);	// Poor: 150
      }

      // This is created once and added to every player's list, keeping each forest 24 from any
      // mClassPlayer area.
      ClassDistanceConstraint playerForestConstraint = new ClassDistanceConstraint("player forest avoid player", mClassPlayer, 24.0f);
      // The loop starts at 1, so player 0 gets no forest, and spectators are skipped.
      for (int forestsPlayer = 1; forestsPlayer < cNumberPlayers; forestsPlayer++)
      {
         if (RandomMap.IsPlayerSpectator(forestsPlayer))
            continue;

         // This looks up the area named "Player" plus the index, such as "Player3", and keeps the
         // forest within 50.0 of it.
         Area forestPlayer = RandomMap.FindArea("Player" + forestsPlayer);
         forestConstraints.Add(new AreaMaxDistanceConstraint("player forest max constraint" + forestsPlayer, forestPlayer, 50.0f));

         forestConstraints.Add(playerForestConstraint);
         forestConstraints.Add(mAvoidAll);
         forestConstraints.Add(mAvoidForest);

         if (additionalConstraints != null)
         {
            foreach (Constraint c in additionalConstraints)
               forestConstraints.Add(c);
         }

         float xLocFraction = RandomMap.PlayerLocXFraction(forestsPlayer), zLocFraction = RandomMap.PlayerLocZFraction(forestsPlayer);      // Cache original XZ location.

         // This is the direction from the map center to the start location: a start at (0.8, 0.5)
         // gives (0.3, 0), which normalizes below to (1, 0).
         float xDiff = xLocFraction - 0.5f, zDiff = zLocFraction - 0.5f;
         float lengthDiff = (float)System.Math.Sqrt(xDiff * xDiff + zDiff * zDiff);
         // A start exactly at the center has no direction, so a fixed diagonal of length about 1
         // toward the low-x, low-z corner is used instead.
         if (lengthDiff == 0.0f)
         {
            xDiff = -0.707f;               // Use top left corner of map to bound random rotate.
            zDiff = -0.707f;               // Use top left corner of map to bound random rotate.
         }
         else
         {
            xDiff = xDiff / lengthDiff;
            zDiff = zDiff / lengthDiff;
         }
         // The offset is 30 tiles as an x fraction; it is scaled by the unit direction, so the
         // same fraction is used on both axes.
         float dist = RandomMap.XTilesToFraction(30);
         bool forestCreated = false;
         int forestCreateTries = 0;
      
         // Each try draws a new angle and a new target, up to 100 tries. If all fail, the player
         // gets no forest and the loop moves on.
         do
         {
            // The angle is measured from the outward direction: with (1, 0), an angle of 0 places
            // the forest straight outward and ±π/2 places it to either side.
            float angle = RandomMap.RandFloat(-(float)System.Math.PI / 2.0f, (float)System.Math.PI / 2.0f);                        // Rotate towards map within +/- 90 degrees.
            // This is a standard 2D rotation that keeps the vector's length of 1; (1, 0) turned by
            // π/2 becomes (0, 1).
            float finalDirX = (float)System.Math.Cos(angle) * xDiff - (float)System.Math.Sin(angle) * zDiff;            // Rotate vectors by theta degrees.
            float finalDirZ = (float)System.Math.Sin(angle) * xDiff + (float)System.Math.Cos(angle) * zDiff;            // Rotate vectors by theta degrees.
         
            // Clamping keeps the target on the map: x 0.95 plus an offset of 0.1 becomes 1.0.
            float finalLocX = System.Math.Min(1f, System.Math.Max(0f, xLocFraction + finalDirX * dist));     // Make sure our end loc is still valid.
            float finalLocZ = System.Math.Min(1f, System.Math.Max(0f, zLocFraction + finalDirZ * dist));     // Make sure our end loc is still valid.
            // The name joins the player and try numbers directly, so player 1 on try 3 gives
            // "player forest 13". The forest uses the shared forestType field with full density, 2
            // to 4 blobs and coherence 0.25.
            forestCreated = createSingleForest(forestConstraints, "player forest " + forestsPlayer + forestCreateTries, minForestFraction, maxForestFraction, forestType, 1.0f, 0.0f, 0.0f, 2, 4, 4.0f, 8.0f, 0.25f, 5, finalLocX, finalLocZ);
            forestCreateTries++;
         } while (forestCreated == false && forestCreateTries < 100);

         forestConstraints.Clear();
      }
   }

   //==============================================================================
   // createHills
   //==============================================================================
   private void createHills(List<Constraint> constraints, string hillName, int desiredHillCount, int minHillTiles, int maxHillTiles, float minCoherence, 
      float maxCoherence, int minSmoothDistance, int maxSmoothDistance, int minBlobs, int maxBlobs, float minBlobDistance, float maxBlobDistance, 
      float lowestMaxHeight, float largestMaxHeight, float elevationEdgeFalloffDist, int heightBlend)
   {
      // No failure count is kept here, so every requested hill is tried and its Build result is
      // ignored.
      for (int hillNum = 0; hillNum < desiredHillCount; hillNum++)
      {
         Area hill = new Area(hillName + hillNum);

         // Random size.
         int numTiles = RandomMap.RandInt(minHillTiles, maxHillTiles);
         // One random tile count sets both the min and max size, so each hill's size is exact.
         float size = RandomMap.AreaTilesToFraction(numTiles);
         hill.SetSize(size, size);
         hill.SetCoherence(RandomMap.RandFloat(minCoherence, maxCoherence));
         hill.SetSmoothDistance(RandomMap.RandInt(minSmoothDistance, maxSmoothDistance));
         hill.SetMinBlobs(minBlobs);
         hill.SetMaxBlobs(maxBlobs);
         hill.SetMinBlobDistance(minBlobDistance);
         hill.SetMaxBlobDistance(maxBlobDistance);

         //	reducing max height based on hill size.

         float maxHeight = lowestMaxHeight + (largestMaxHeight - lowestMaxHeight) * (numTiles - minHillTiles) / (maxHillTiles - minHillTiles);
         // The height cap scales with size. With 100 to 300 tiles and caps of 4 to 10, a 200-tile
         // hill gets 4 + 6 × 100 / 200 = 7, and the height is drawn from 2 to 7. Equal tile bounds
         // make the cap 0/0, which is NaN in float arithmetic.
         float height = RandomMap.RandFloat(2.0f, maxHeight);
         hill.SetBaseHeight(height);
         hill.SetElevationType(ElevationType.ELEVATION_NONE);
         hill.SetElevationEdgeFalloffDist(elevationEdgeFalloffDist);
         hill.SetElevationRelative(true);
         hill.SetHeightBlend(heightBlend);
         hill.SetWarnFailure(false);
      
         if (constraints != null)
         {
            foreach (Constraint hillConstraint in constraints)
               hill.AddConstraint(hillConstraint);
         }

         // Joining mClassHill makes the hill count for mAvoidHills.
         hill.AddToClass(mClassHill);
         hill.Build();
      }
   }

   //==============================================================================
   // createCliffs
   //==============================================================================
   private void createCliffs(List<Constraint> constraints, string cliffName, int desiredCliffCount, float minFraction, float maxFraction, string cliffTypeName,
      int edgeCount, float edgeSize, float edgeVariance, float edgeSpacing, int edgeMapEdge, int minBlobs, int maxBlobs, float minBlobDistance, float maxBlobDistance, 
      float coherence, int smoothDistance, float heightVal, float heightVariance, float heightRamp, bool heightClampHighEdgeOnRamp, string mixName, 
      float xLocFraction, float zLocFraction, bool bBuildCliffConstraint, List<InfluenceSegment> influenceSegments, buildTerrainSettings buildSettings)
   {
      // Like createForest's counter, but the loop stops after only two failures in a row, and it
      // counts only in individual build mode.
      int cliffsCreationFails = 0;
      for (int i = 0; i < desiredCliffCount; i++)
      {
         // Each pass overwrites mBigCliff, so afterwards it holds the last cliff configured.
         mBigCliff = new Area(cliffName + i);
         mBigCliff.SetWarnFailure(false);
         mBigCliff.SetSize(minFraction, maxFraction);
         mBigCliff.SetCliffType(cliffTypeName);
         mBigCliff.AddToClass(mClassCliff);

         mBigCliff.SetCliffEdge(edgeCount, edgeSize, edgeVariance, edgeSpacing, edgeMapEdge);
         mBigCliff.SetCliffHeight(heightVal, heightVariance, heightRamp, heightClampHighEdgeOnRamp);
         if ((xLocFraction >= 0.0f) && (zLocFraction >= 0.0f))
            mBigCliff.SetLocation(xLocFraction, zLocFraction);
         mBigCliff.SetMix(mixName);
         mBigCliff.SetMinBlobs(minBlobs);
         mBigCliff.SetMaxBlobs(maxBlobs);
         mBigCliff.SetMinBlobDistance(minBlobDistance);
         mBigCliff.SetMaxBlobDistance(maxBlobDistance);
         mBigCliff.SetCoherence(coherence);
         mBigCliff.SetSmoothDistance(smoothDistance);

         // Every cliff in the loop gets the same influence segments.
         if (influenceSegments != null)
         {
            foreach (InfluenceSegment segment in influenceSegments)
               mBigCliff.AddInfluenceSegment(segment.xFraction1, segment.zFraction1, segment.xFraction2, segment.zFraction2);
         }

         if (constraints != null)
         {
            foreach (Constraint c in constraints)
               mBigCliff.AddConstraint(c);
         }

         // In eBuildIndividual each cliff builds as soon as it is configured. In eBuildAllAreas
         // nothing builds inside the loop and one BuildAllAreas call follows it, so failure
         // counting and mInsideCanyon happen only in individual mode.
         if (buildSettings == buildTerrainSettings.eBuildIndividual)
         {
            bool cliffCreated = mBigCliff.Build();
            if (cliffCreated == false)
            {
               cliffsCreationFails++;
               if (cliffsCreationFails >= 2)
                  break;
            }
            else
               cliffsCreationFails = 0;

            // This is rebuilt after each individual build, successful or not, with a distance of
            // 1.0, so only the last cliff's constraint remains.
            if (bBuildCliffConstraint == true)
               mInsideCanyon = new AreaMaxDistanceConstraint(cliffName + " Constraint", mBigCliff, 1.0f);
         }
      }

      if (buildSettings == buildTerrainSettings.eBuildAllAreas)
         BuildAllAreas();
   }

   //==============================================================================
   // createWaterType
   //==============================================================================
   private void createWaterType(List<Constraint> constraints, string waterName, int desiredWaterCount, float minFraction, float maxFraction, string waterTypeName, 
      float height, int minBlobs, int maxBlobs, float minBlobDistance, float maxBlobDistance, float coherence, int smoothDistance, float xLocFraction, float zLocFraction)
   {
      // There is no failure count or class membership here; every requested water area is tried
      // and its Build result is ignored.
      for (int i = 0; i < desiredWaterCount; i++)
      {
         Area water = new Area(waterName + i);
         water.SetSize(minFraction, maxFraction);
         water.SetWaterType(waterTypeName);
         water.SetBaseHeight(height);
         water.SetMinBlobs(minBlobs);
         water.SetMaxBlobs(maxBlobs);
         water.SetMinBlobDistance(minBlobDistance);
         water.SetMaxBlobDistance(maxBlobDistance);

         if ((xLocFraction >= 0.0f) && (zLocFraction >= 0.0f))
            water.SetLocation(xLocFraction, zLocFraction);     

         water.SetCoherence(coherence);
         water.SetSmoothDistance(smoothDistance);
         water.SetWarnFailure(false);

         if (constraints != null)
         {
            foreach (Constraint c in constraints)
               water.AddConstraint(c);
         }

         water.Build();
      }
   }

   //==============================================================================
   // createRiver
   //==============================================================================
   private void createRiver(List<Constraint> constraints, string waterName, float minFraction, float maxFraction, string waterTypeName, float height, float coherence, 
      int smoothDistance, float xLocFraction, float zLocFraction, List<InfluenceSegment> riverSegments, List<InfluenceSegment> shallowSegments, float shallowHeight)
   {
      Area river = new Area(waterName);
      river.SetSize(minFraction, maxFraction);
      river.SetWaterType(waterTypeName);
      river.SetBaseHeight(height);
      // Blob counts and distances are fixed here rather than taken as parameters.
      river.SetMinBlobs(0);
      river.SetMaxBlobs(0);
      river.SetMinBlobDistance(5.0f);
      river.SetMaxBlobDistance(10.0f);

      if ((xLocFraction >= 0.0f) && (zLocFraction >= 0.0f))
         river.SetLocation(xLocFraction, zLocFraction);

      river.SetCoherence(coherence);
      river.SetSmoothDistance(smoothDistance);
      river.SetWarnFailure(false);

      if (riverSegments != null)
      {
         foreach (InfluenceSegment segment in riverSegments)
            river.AddInfluenceSegment(segment.xFraction1, segment.zFraction1, segment.xFraction2, segment.zFraction2);
      }

      if (constraints != null)
      {
         foreach (Constraint c in constraints)
            river.AddConstraint(c);
      }

      // Shallows are created only after this Build call, one area per shallow segment.
      river.Build();

      // If we have shallows, then add any needed segments for those.
      if (shallowSegments != null)
      {
         // The post-increment names them "<waterName> Shallow0", "Shallow1" and so on, in list
         // order.
         int segmentCounter = 0;
         foreach (InfluenceSegment segment in shallowSegments)
            createShallow(waterName + " Shallow" + segmentCounter++, 0.035f, 0.045f, 0.9f, shallowHeight, segment);
      }
   }

   //==============================================================================
   // createShallow
   //==============================================================================
   private void createShallow(string shallowName, float minFraction, float maxFraction, float coherence, float height, InfluenceSegment segment)
   {
      Area shallow = new Area(shallowName);
      shallow.SetSize(minFraction, maxFraction);
      shallow.SetCoherence(coherence);
      shallow.SetSmoothDistance(5);
      // The area is anchored at the segment's first endpoint, and the whole segment is added as
      // influence below.
      shallow.SetLocation(segment.xFraction1, segment.zFraction1);      // Make sure shallows is added to heightmap.
      shallow.SetBaseHeight(height);
      shallow.SetElevationType(ElevationType.ELEVATION_NONE);
      shallow.SetElevationEdgeFalloffDist(10.0f);
      shallow.SetElevationRelative(true);
      shallow.SetHeightBlend(2);
      shallow.SetWarnFailure(false);
      shallow.AddInfluenceSegment(segment.xFraction1, segment.zFraction1, segment.xFraction2, segment.zFraction2);
      // As a member of mClassHill, each shallow counts for mAvoidHills just as the hills do.
      shallow.AddToClass(mClassHill);
      shallow.Build();
   }

   //==============================================================================
   // createIslands
   //==============================================================================
   private void createIslands(List<Constraint> constraints, string islandName, int desiredIslandCount, float minFraction, float maxFraction, float baseHeight,
      string mixName, float coherence, int smoothDistance, int heightBlend, ElevationType elevationType, float noiseFreq, int noiseOctaves, float noisePersistence, 
      float noiseVariation, float noiseBias, float xLocFraction, float zLocFraction, List<InfluencePoint> influencePoints, 
      List<InfluenceSegment> influenceSegments, buildTerrainSettings buildSettings)
   {
      // The loop stops after five failed builds in a row, and it counts only in eBuildIndividual
      // mode.
      int islandCreationFails = 0;
      for (int n = 0; n < desiredIslandCount; n++ )
      {
         Area island = new Area(islandName + n);
         
         island.SetSize(minFraction, maxFraction);

         island.SetBaseHeight(baseHeight);
         island.SetMix(mixName);
         if ((xLocFraction >= 0.0f) && (zLocFraction >= 0.0f))
            island.SetLocation(xLocFraction, zLocFraction);

         // Randomize elevation for interest.
         island.SetElevationType(elevationType);
         island.SetElevationNoiseParams(noiseFreq, noiseOctaves, noisePersistence, noiseVariation, noiseBias);
         island.SetCoherence(coherence);
         island.SetSmoothDistance(smoothDistance);
         // Only islands join mClassIsland; no other helper in this class adds to it.
         island.AddToClass(mClassIsland);
         island.SetHeightBlend(heightBlend);

         // Any influence points I need to include?
         if (influencePoints != null)
         {
            foreach (InfluencePoint influencePoint in influencePoints)
               island.AddInfluencePoint(influencePoint.xFraction, influencePoint.zFraction);
         }

         // Any influence segments I need to include.
         if (influenceSegments != null)
         {
            foreach (InfluenceSegment segment in influenceSegments)
               island.AddInfluenceSegment(segment.xFraction1, segment.zFraction1, segment.xFraction2, segment.zFraction2);
         }

         if (constraints != null)
         {
            foreach (Constraint c in constraints)
               island.AddConstraint(c);
         }

         // In eBuildAllAreas nothing is built here; one BuildAllAreas call after the loop is made
         // instead.
         if (buildSettings == buildTerrainSettings.eBuildIndividual)
         {
            bool islandCreated = island.Build();
            if (islandCreated == false)
            {
               islandCreationFails++;
               if (islandCreationFails >= 5)
                  break;
            }
            else
               islandCreationFails = 0;
         }
      }

      if (buildSettings == buildTerrainSettings.eBuildAllAreas)
         BuildAllAreas();
   }

   //==============================================================================
   // createOasis
   //==============================================================================
   private void createOasis(List<Constraint> forestConstraints, string oasisName, float forestFraction, float waterFraction, string forestType, string waterType, 
      float xLocFraction, float zLocFraction)
   {
      // An empty list, not null, so the water gets no constraints while the forest gets the
      // caller's.
      List<Constraint> waterConstraints = new List<Constraint>();
      // The water is built before the forest at the same fractions. The forest call then sets
      // mInsideOasis to a 4.0 max-distance constraint around that forest.
      createWaterType(waterConstraints, oasisName + " Water", 1, waterFraction, waterFraction, waterType, -2.0f, 3, 5, 10.0f, 30.0f, 0.5f, 25, xLocFraction, zLocFraction);
      // Create an oasis.
      createForest(forestConstraints, oasisName + " Forest", 1, forestFraction, forestFraction, forestType, 0.25f, 0.5f, 0.0f, 1, 1, 5.0f, 20.0f, 0.8f, 4, xLocFraction, zLocFraction, true, 4.0f, true);
   }

   //==============================================================================
   // createPath
   //==============================================================================
   private void createPath(List<InfluencePoint> waypoints, int pointsPerWaypoint, string name, string pathTexture, float minSize, float maxSize, 
      float coherence, int smoothDistance, float randomness)
   {
      // Each leg between waypoints is cut into pointsPerWaypoint equal pieces; with 4, the pieces
      // span 0 to 0.25, 0.25 to 0.5 and so on.
      float portionOfSegment = 1.0f / pointsPerWaypoint;
      // Fewer than two waypoints give no legs and so no areas.
      for (int segment = 0; segment < waypoints.Count - 1; segment++)
      {
         InfluenceSegment wpSegment = new InfluenceSegment(waypoints[segment].xFraction, waypoints[segment].zFraction, waypoints[segment + 1].xFraction, 
            waypoints[segment + 1].zFraction);

         for (int i = 0; i < pointsPerWaypoint; i++)
         {
            float xA, zA, xB, zB;
            wpSegment.GetPoint(portionOfSegment * i, out xA, out zA);
            wpSegment.GetPoint(portionOfSegment * (i + 1), out xB, out zB);

            // Each endpoint is jittered on its own by up to randomness, so the end of one piece
            // and the start of the next no longer match exactly.
            InfluenceSegment pathSegment = new InfluenceSegment(xA + RandomMap.RandFloat(-randomness, randomness), zA + RandomMap.RandFloat(-randomness, randomness), 
               xB + RandomMap.RandFloat(-randomness, randomness), zB + RandomMap.RandFloat(-randomness, randomness));
            float midX, midZ;
            pathSegment.GetMidpoint(out midX, out midZ);

            // The name joins the leg and piece numbers directly, such as name + "12" for leg 1,
            // piece 2.
            Area path = new Area(name + segment + i);
            path.SetCoherence(coherence);
            path.SetLocation(midX, midZ);        // Just place it mid-way.
            
            path.AddInfluenceSegment(pathSegment.xFraction1, pathSegment.zFraction1, pathSegment.xFraction2, pathSegment.zFraction2);
            path.SetSize(minSize, maxSize);
            path.SetTerrainType(pathTexture);

            path.SetWarnFailure(false);
            path.SetBlobParams(0, 0, 0.0f, 0.0f);
            path.SetSmoothDistance(smoothDistance);
            path.AddToClass(mClassPath);
            path.Build();
         }
      }
   }

   //==============================================================================
   // main
   //==============================================================================
   public override void Main()
   {
      // UtilsGT_PreInit runs before anything else and UtilsGT_Init after all placement.
      UtilsGT_PreInit();

      RandomMap.SetStatusText("", 0.01f);

      // The empty default means that a missing variable and an empty value both end the script at
      // this point with nothing built.
      string scenarioFile = RandomMap.VariableGet("scenarioFile", "");
      if (string.IsNullOrEmpty(scenarioFile))
      {
         RandomMap.SetStatusText("Failed to load. Invalid scenarioFile.", 1.0f);
         return;
      }

      GetTerrain("Greek Inland");
      RandomMap.InitializeFromScenario(scenarioFile);
      RandomMap.SetSkipBeautify(true);

      makeNuggetsLegendary();
      
      // Both lists come from player 2's units; the names added next go into them before they are
      // passed on.
      List<string> unitStatMelee = UtilsCH_GetMilitaryByAttackType(2, UnitAttackInfo.Melee);
      List<string> unitStatRanged = UtilsCH_GetMilitaryByAttackType(2, UnitAttackInfo.Ranged);

      unitStatMelee.Add("NPC_Winter_Unit_AbominableSnowmanFighter");      // Add in our abominable snowman

      unitStatRanged.Add("Npc_SP_Bowman");
      unitStatRanged.Add("Npc_SP_Flagship");             // If they have this, since they can't build Naval Only
      unitStatRanged.Add("NPC_SP_CatapultShip");         // If they have this, since they can't build Naval Only

      // The same two lists go to players 2, 3 and 4.
      UtilsCT_makePlayerLegendary(2, unitStatMelee, unitStatRanged);
      UtilsCT_makePlayerLegendary(3, unitStatMelee, unitStatRanged);
      UtilsCT_makePlayerLegendary(4, unitStatMelee, unitStatRanged);
      
      placeFortress();
      placeChieftains();
      
      // Place a couple of Player 2 target points that my code uses.
      ObjectDef transportPickupLoc = new ObjectDef("transportPickupLoc");
      transportPickupLoc.AddItem("AITransportPickup", 1, 0.0f);
      transportPickupLoc.SetMinDistance(0.0f);
      transportPickupLoc.SetMaxDistance(0.0f);
      // The point is given in meters and converted to map fractions, with zero spread. The return
      // value is compared with the one unit requested.
      int createLoc = transportPickupLoc.PlaceAtLoc(2, RandomMap.XMetersToFraction(496.0f), RandomMap.ZMetersToFraction(467.0f), 1);
      if (createLoc != 1)
         RandomMap.Info("Failed to place AITransportPickup Location!");

      // Have some gaia Navy patrol
      deploySouthWestNavalPatrol(4);

      // Constraints
      Class questTargetClass = new Class("questTargets");
      Constraint mQuestTargetConstraint = new ClassDistanceConstraint("quest target constraint", questTargetClass, 30.0f);

      // Do other creations based on quest targets.
      PlaceExternalObjects(questTargetClass, 0.0f);

      // This runs after external objects are placed.
      UtilsGT_Init();

      RandomMap.SetStatusText("Done.", 1.0f);
   }

   //==============================================================================
   // placeFortress
   //==============================================================================
   private void placeFortress()
   {
      // One fortress is placed for player 4 within 3.0 of the point (358, 258) in meters.
      ObjectDef fortress = new ObjectDef("fortress");
      fortress.AddItem("Con_Bldg_FrostFort_L", 1, 0.0f);
      fortress.SetMinDistance(0.0f);
      fortress.SetMaxDistance(3.0f);
      fortress.PlaceAtLoc(4, RandomMap.XMetersToFraction(358.0f), RandomMap.ZMetersToFraction(258.0f), 1);
      // These health and ranged changes run before the placement check, so they are made even when
      // no fortress was placed.
      UtilsCT_ModifyUnitHealth(4, "Con_Bldg_FrostFort_L", 14000.0f, 0.0f);

      UtilsCT_ModifyUnitRangedDPS(4, "Con_Bldg_FrostFort_L", 0.0f, 0.0f, 0.0f, 0.0f);
      
      // Exit this function gracefully if placing the fortress fails.
      if (fortress.GetNumberUnitsPlaced() == 0)
      {
         RandomMap.Info("Failed to place the fortress. No triggers were created.");
         return;
      }

      // This id is what the FortressDestroyed trigger watches.
      int fortressID = fortress.GetUnitPlaced(0);

      //
      // Secondary Objective Marker
      //
      ObjectDef fortressQuestMarker = new ObjectDef("fortressQuestMarket");
      fortressQuestMarker.AddItem("Qst_ObjectiveMarkerHigh", 1, 0.0f);
      fortressQuestMarker.SetMinDistance(0.0f);
      fortressQuestMarker.SetMaxDistance(3.0f);
      // The marker is placed for player 1 at the same point as the fortress.
      fortressQuestMarker.PlaceAtLoc(1, RandomMap.XMetersToFraction(358.0f), RandomMap.ZMetersToFraction(258.0f), 1);

      // -1 is kept when the marker fails, and it is still passed to TriggerEffect_Destroy in both
      // triggers.
      int fortressMarkerID = -1;
      if (fortressQuestMarker.GetNumberUnitsPlaced() == 1)
         fortressMarkerID = fortressQuestMarker.GetUnitPlaced(0);
      else
         RandomMap.Info("Failed to place the fortress Quest Marker.");

      // The condition and effect calls that follow take no trigger argument, so the trigger they
      // belong to is set only by where they come after this call.
      int trigFortressDestroyed = CreateTrigger("FortressDestroyed", true /*isActive*/, false /*repeat*/, false /*nestable*/, (int)TriggerPriority.High, false, false);

      // When the fortress dies, this completes the objective named by the questID and
      // secondaryObjectiveName variables and removes the marker; repeat is false.
      TriggerCondition_IsDead(fortressID);

      TriggerEffect_QuestObjectiveComplete(RandomMap.VariableGet("questID", -1), RandomMap.VariableGet("secondaryObjectiveName", ""));
      TriggerEffect_Destroy(fortressMarkerID);

      //
      // Secondary Expired Trigger
      //
      RandomMap.CreateTrigger("secondaryTimerExpired");
      {
         // The timer length comes from the secondaryObjectiveTimer variable and defaults to 0.0
         // when it is unset.
         TriggerCondition_Timer(RandomMap.VariableGet("secondaryObjectiveTimer", 0.0f));

         // Stuff to do when the trigger runs.
         TriggerEffect_DisableTrigger(trigFortressDestroyed);     // Don't do anything when we kill the fortress.
         TriggerEffect_Destroy(fortressMarkerID);                 // Get rid of our secondary marker.
      }
   }

      //==============================================================================
      // placeChieftains
      //==============================================================================
      private void placeChieftains()
      {
          // One ObjectDef is reused for every PlaceAtLoc call below. Each call requests its last
          // argument's count within 5.0 of a point in meters, which makes 3 + 3 + 3 + 2 + 1 + 1 =
          // 13 for player 4 and one for player 3.
          ObjectDef chief = new ObjectDef("chief");
          chief.AddItem("NPC_Winter_Unit_AbominableSnowmanFighter", 1, 0.0f);
          chief.SetMinDistance(0.0f);
          chief.SetMaxDistance(5.0f);

          chief.PlaceAtLoc(4, RandomMap.XMetersToFraction(467.0f), RandomMap.ZMetersToFraction(538.0f), 3); // The three chieftains in the cliff
          chief.PlaceAtLoc(4, RandomMap.XMetersToFraction(505.0f), RandomMap.ZMetersToFraction(475.0f), 3);
          chief.PlaceAtLoc(4, RandomMap.XMetersToFraction(484.0f), RandomMap.ZMetersToFraction(392.0f), 3);

          chief.PlaceAtLoc(4, RandomMap.XMetersToFraction(568.0f), RandomMap.ZMetersToFraction(498.0f), 2); // SW of fort
          chief.PlaceAtLoc(4, RandomMap.XMetersToFraction(526.0f), RandomMap.ZMetersToFraction(514.0f), 1); // SSE of fort
          chief.PlaceAtLoc(4, RandomMap.XMetersToFraction(543.0f), RandomMap.ZMetersToFraction(499.0f), 1); // SE of fort

          // This is the only placement for player 3 in this method.
          chief.PlaceAtLoc(3, RandomMap.XMetersToFraction(508.0f), RandomMap.ZMetersToFraction(168.0f), 1);
      }
}

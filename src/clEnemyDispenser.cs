/*
 * Feeds enemies and coins into the level in one of four modes, driven from outside through Init, a
 * Start...Mode method, Process and EvaluateNextPatternReadyToLoad. Pattern, tutorial and sequence
 * modes read step arrays from clPatternDefs backwards with a cursor, and ParseStepInstructions
 * turns each step's node instructions into pooled enemies from clEnemyFactory that clMaestro
 * places on its node grid. Pattern mode picks each next pattern from per-difficulty shuffled index
 * lists, inserts coin patterns at intervals and raises clEngine.scrollFactor as difficulty climbs.
 * Heuristic mode instead spawns on a timer using clLevelDefs level settings. enemyCount is raised
 * by SpawnEnemy and lowered by NotifyEnemyHasBeenKilled, and the boss and wave-halt states wait
 * for it to reach zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;
using Object = System.Object;

public class clEnemyDispenser : MonoBehaviour
{
    //State constants
    public const int STATE_IDLE = 0;
    /// <summary>
    /// Only STATE_ACTIVE lets EvaluateNextPatternReadyToLoad parse patterns; Process also acts on
    /// the boss and wave-halt states.
    /// </summary>
    public const int STATE_ACTIVE = 1;
    public const int STATE_ACTIVE_BOSS = 2;
    public const int STATE_GAME_OVER = 3;
    public const int STATE_WAVE_HALT = 4;

    //Mode constants
    public const int MODE_PATTERN = 0;
    /// <summary>
    /// Process matches these mode values as bare numbers in its switch, so renumbering them means
    /// editing that switch as well.
    /// </summary>
    public const int MODE_TUTORIAL = 2;
    public const int MODE_SEQUENCE = 3;
    public const int MODE_HEURISTIC = 4;

    //------------------------------------------------------------------------
    //----------------------------------------------------------- PROPERTIES
    //------------------------------------------------------------------------
    // public properties
    public int enemyCount;
    /// <summary>
    /// Heuristic mode spawns only while enemyCount, which counts live spawned entries whose
    /// bypassEnemyCount is false, stays below this cap; the cap is reloaded with each difficulty
    /// level.
    /// </summary>
    public int maxEnemyCount;
    /// <summary>
    /// Countdown in seconds to the next heuristic spawn, rerolled as minTimeToNextEnemy plus a
    /// random amount between 0 and rangeTimeToNextEnemy.
    /// </summary>
    public float timeToNextEnemy;
    public float minTimeToNextEnemy;
    public float rangeTimeToNextEnemy;

    /// <summary>
    /// Index into clLevelDefs.Levels for heuristic mode; it is separate from
    /// shuffleDifficultyIndex, which pattern mode uses.
    /// </summary>
    public int currentDifficultyIndex;
    public float elapsedDifficultyLevelTimeToLive;
    public List<int> enemyTypesAllowed;

    /// <summary>
    /// Decremented once for each successful heuristic spawn.
    /// </summary>
    public int currentDifficultyWaveCount;

    //Random pattern replay control vars
    public int shufflePatternIndex;
    /// <summary>
    /// Values 0, 1 and 2 select the easy, medium or hard shuffle list and the entry of
    /// cDIFFICULTY_ELAPSED_PATTERNS_TARGET; the HARD branch of ParseFullPattern does not raise it,
    /// so it stops at 2.
    /// </summary>
    public int shuffleDifficultyIndex;
    /// <summary>
    /// Length of the shuffle list in use; once shufflePatternIndex reaches it, a difficulty step is
    /// forced even if the elapsed target has not been met.
    /// </summary>
    public int shufflePatternIndexCount;
    public int shuffleElapsedPatternsCount;
    /// <summary>
    /// A difficulty step happens when shuffleElapsedPatternsCount exceeds this target, not when it
    /// equals it.
    /// </summary>
    public int shuffleElapsedPatternsTargetCount;

    //----- The pattern list pointer and pattern pointer
    //----- If it is a mixed list then patternListPointer is null
    public clPatternDefs.ePatternType patternType;
    /// <summary>
    /// The block chosen by patternType and the step array taken from it; steps are read from the
    /// last element down to index 0.
    /// </summary>
    public clPatternDefs.stPatternBlock patternListPointer;
    public clPatternDefs.stStepperPattern[] patternPointer;

    //---- The index of the pattern global positio in the Structure
    public int patternIndex;
    //---- The cursor containing the distance from the end of the array.
    public int patternCursor;

    //---- Debug control for patterns
    public int testPatternIndex = -1;
    /// <summary>
    /// When testPatternIndex above is not -1, LoadPattern replaces every requested index with it
    /// outside tutorial mode so one pattern can be replayed; this flag turns on step-by-step
    /// logging.
    /// </summary>
    public bool dumpPatternDebugData = false;

    //---- Coin control vars
    public int coinPatternCounter;
    /// <summary>
    /// Number of finished patterns after which a coin pattern is inserted; StartPatternMode sets it
    /// to 4.
    /// </summary>
    public int coinPatternTarget;
    /// <summary>
    /// The difficulty type saved before a coin pattern overwrites patternType, restored when that
    /// coin pattern ends so progression continues.
    /// </summary>
    public clPatternDefs.ePatternType previousPatternType;
    public bool loadedCoinsPattern;
    /// <summary>
    /// Number of coin patterns, used as the exclusive upper bound of the random coin pick.
    /// </summary>
    int availableCoinPatternsCount;

    //---- Sequence pattern mode vars
    public int sequencePatternIndex;
    /// <summary>
    /// Sequence mode keeps its own list, array and cursor so the pattern-mode state it hands back
    /// to at the end of a sequence is left untouched.
    /// </summary>
    public int sequencePatternCursor;
    public clPatternDefs.stPatternSequence[] sequencePatterns;
    public clPatternDefs.stPatternBlock sequencePatternListPointer;
    public clPatternDefs.stStepperPattern[] sequencePatternPointer;

    //------ The current mode for the enemydispenser
    public int mode = -1;

    //------ Elapsed patterns before each difficulty change
    private int[] cDIFFICULTY_ELAPSED_PATTERNS_TARGET = new int[] { 3, 8, 99999 };

    /// <summary>
    /// Heuristic spawns left before a coin is added; starting at 1 makes the first spawn outside
    /// tutorial mode bring a coin.
    /// </summary>
    public int nextCoinSpawnCounter = 1;

    /// <summary>
    /// Holds one of the STATE_ constants; mode then selects the spawning strategy inside
    /// STATE_ACTIVE.
    /// </summary>
    public int currentState;
    public int subState;
    /// <summary>
    /// Set by Process when a halted wave has no counted enemies left, and reset to false by
    /// LoadDifficultyIndex.
    /// </summary>
    public bool waveIsCleared;

    public int lastEnemyDumpStepID;

    //------------------------------------------------------------------------
    //----------------------------------------------------------- DEBUG
    //------------------------------------------------------------------------
    public int DEBUG_START_AT_PATTERN;
    //------------------------------------------------------------------------
    //----------------------------------------------------------- MEMBER METHODS
    //------------------------------------------------------------------------

    private clEnemyFactory enemyFactory;
    /// <summary>
    /// Both references are fetched in Init from the engine script, so Init must run before any
    /// Start...Mode or spawn call.
    /// </summary>
    private clMaestro maestro;

    //Public methods
    //--------------------------------------------------------------------
    //-----------
    //----------- LoadPattern()
    //-----------
    public void LoadPattern(clPatternDefs.ePatternType thePatternType,int thePatternIndex)
    {
        //DEBUG CONTROL
        if (testPatternIndex!=-1 && mode!=MODE_TUTORIAL)
        {
            // Tutorial mode is exempt so its fixed order is kept while a test index is set.
            Debug.Log("WARNING: Testing pattern index: "+testPatternIndex);
            thePatternIndex=testPatternIndex;
        }

        if (dumpPatternDebugData)
        {
            Debug.Log("P - Load Pattern type : "+thePatternType+"  Index "+thePatternIndex);
        }

        // Maps the type to its slot in pAllPatterns: EASY 0, MEDIUM 1, HARD 2, COINS 3, TUTORIAL
        // 4; the default case keeps whatever list was selected before.
        switch (thePatternType)
        {
            case clPatternDefs.ePatternType.EASY:
                patternListPointer = clPatternDefs.pPatternData.pAllPatterns[0];
                break;
            case clPatternDefs.ePatternType.MEDIUM:
                patternListPointer = clPatternDefs.pPatternData.pAllPatterns[1];
                break;
            case clPatternDefs.ePatternType.HARD:
                patternListPointer = clPatternDefs.pPatternData.pAllPatterns[2];
                break;
            case clPatternDefs.ePatternType.COINS:
                patternListPointer = clPatternDefs.pPatternData.pAllPatterns[3];
                break;
            case clPatternDefs.ePatternType.TUTORIAL:
                patternListPointer = clPatternDefs.pPatternData.pAllPatterns[4];
                break;
            default:
                Debug.Log("ERROR: Unknown pattern type");
                break;
        }

        //safeguard
        patternType = thePatternType;
        // patternType is already updated at this point, so on an out-of-range index the type
        // changes while patternPointer and patternCursor still describe the previous pattern.
        if (thePatternIndex >= patternListPointer.pPattern.Count)
        {
            Debug.Log("ERROR: Attempt to get a pattern index out of range. List: "+patternType.ToString()+" index: "+thePatternIndex);
            return;
        }

        patternPointer = patternListPointer.pPattern[thePatternIndex];

        if (patternListPointer.pPattern.Count < 1)
        {
            Debug.Log("ERROR: Loaded pattern length is < 1; pattern index is: "+thePatternIndex+" on list: "+patternType.ToString());
        }

        // The cursor starts one past the last step and callers decrement before reading, so a
        // 5-step pattern is read at 4, 3, 2, 1, 0 and the decrement to -1 marks its end.
        patternCursor = patternPointer.Length;
        patternIndex = thePatternIndex;
    }

    /// <summary>
    /// Switches to sequence mode and loads the first entry without emitting it; the next
    /// EvaluateNextPatternReadyToLoad call plays it. Index 0 is read directly, so the list needs at
    /// least one entry.
    /// </summary>
    public void StartSequenceMode(ref clPatternDefs.stPatternSequence[] thePatternSequence)
    {
        if (dumpPatternDebugData)
        {
            Debug.Log("Requested to start SEQUENCE MODE");
        }

        currentState=clEnemyDispenser.STATE_ACTIVE;
        mode = MODE_SEQUENCE;

        sequencePatternIndex = 0;
        sequencePatterns = thePatternSequence;
        LoadSequencePattern(thePatternSequence[0].patternType,thePatternSequence[0].index);
    }

    /// <summary>
    /// Emits every remaining step of the current sequence pattern in one call, then loads the next
    /// entry and stops; after the last entry it sets MODE_PATTERN and returns, and pattern mode
    /// resumes from the patternPointer and patternCursor it had before.
    /// </summary>
    public void ParseSequencePattern()
    {
        bool theLoop = true;
        while (theLoop)
        {
            sequencePatternCursor--;
            //-------------- End of pattern
            if (sequencePatternCursor < 0)
            {
                if (dumpPatternDebugData)
                {
                    Debug.Log("P - SEQUENCE - End of Pattern");
                }

                sequencePatternIndex++;

                if (sequencePatternIndex >= sequencePatterns.Length)
                {
                    if (dumpPatternDebugData)
                    {
                        Debug.Log("P - SEQUENCE - Pattern List ended! REVERTING TO PATTERN MODE");
                    }

                    mode = MODE_PATTERN;
                    return;
                }

                LoadSequencePattern(sequencePatterns[sequencePatternIndex].patternType,sequencePatterns[sequencePatternIndex].index);
                theLoop=false;//got to the first pattern step
            }
            else
            {//--------------- Next Step
                if (dumpPatternDebugData)
                {
                    Debug.Log("P - SEQUENCE Pattern Step");
                }

                ParseStepInstructions();
            }
        }
    }

    /// <summary>
    /// Sequence counterpart of LoadPattern with the same type-to-slot mapping and range check, but
    /// it writes only the sequence fields, ignores testPatternIndex and leaves patternType
    /// unchanged.
    /// </summary>
    private void LoadSequencePattern(clPatternDefs.ePatternType thePatternType,int thePatternIndex)
    {
        if (dumpPatternDebugData)
        {
            Debug.Log("P - SEQUENCE Load Pattern type : "+thePatternType+"  Index "+thePatternIndex);
        }

        switch (thePatternType)
        {
            case clPatternDefs.ePatternType.EASY:
                sequencePatternListPointer = clPatternDefs.pPatternData.pAllPatterns[0];
                break;
            case clPatternDefs.ePatternType.MEDIUM:
                sequencePatternListPointer = clPatternDefs.pPatternData.pAllPatterns[1];
                break;
            case clPatternDefs.ePatternType.HARD:
                sequencePatternListPointer = clPatternDefs.pPatternData.pAllPatterns[2];
                break;
            case clPatternDefs.ePatternType.COINS:
                sequencePatternListPointer = clPatternDefs.pPatternData.pAllPatterns[3];
                break;
            case clPatternDefs.ePatternType.TUTORIAL:
                sequencePatternListPointer = clPatternDefs.pPatternData.pAllPatterns[4];
                break;
            default:
                Debug.Log("ERROR: Unknown pattern type");
                break;
        }

        //safeguard
        if (thePatternIndex >= sequencePatternListPointer.pPattern.Count)
        {
            Debug.Log("ERROR: SEQUENCE - Attempt to get a pattern index out of range. List: "+thePatternType.ToString()+" index: "+thePatternIndex);
            return;
        }

        sequencePatternPointer = sequencePatternListPointer.pPattern[thePatternIndex];

        if (sequencePatternListPointer.pPattern.Count < 1)
        {
            Debug.Log("ERROR: SEQUENCE Loaded pattern length is < 1; pattern index is: "+thePatternIndex+" on list: "+thePatternType.ToString());
        }

        sequencePatternCursor = sequencePatternPointer.Length;
    }

    /// <summary>
    /// Loads tutorial pattern 0 and emits it at once, leaving pattern 1 loaded; later parses walk
    /// the tutorial list in order until it runs out and Halt is called.
    /// </summary>
    public void StartTutorialMode()
    {
        currentState=clEnemyDispenser.STATE_ACTIVE;
        mode = MODE_TUTORIAL;
        LoadPattern(clPatternDefs.ePatternType.TUTORIAL,0);
        ParseFullPattern();
    }

    /// <summary>
    /// Prepares pattern mode but emits nothing; the first EvaluateNextPatternReadyToLoad call plays
    /// the loaded pattern. The shuffle lists it reads from later are mixed in Init.
    /// </summary>
    public void StartPatternMode()
    {
        if (dumpPatternDebugData)
        {
            Debug.Log("P - Start Pattern Mode");
        }
        currentState=clEnemyDispenser.STATE_ACTIVE;
        mode = MODE_PATTERN;

        //--------- Request to load the first difficulty level
        if (testPatternIndex == -1 )
        {
            LoadPattern( clPatternDefs.ePatternType.EASY , DEBUG_START_AT_PATTERN  );
        }
        else
        {
            // With a test index set, the current patternType is kept instead of starting at EASY.
            LoadPattern( patternType , testPatternIndex  );
        }

        //----------- The next elapsedPatternsCount change will be to MEDIUM
        shuffleDifficultyIndex = 0;

        //--------- The easy difficulty already played patterns is now zero
        shufflePatternIndex = 0;
        shufflePatternIndexCount = clPatternDefs.lstEasyIndexShuffle.Length;

        //--------- The first difficulty changes after 3 elapsed patterns, then more after 8
        shuffleElapsedPatternsCount = 0;
        // Entry 0 of the target table is 3, so the step to MEDIUM happens when
        // shuffleElapsedPatternsCount reaches 4, on the fourth regular pattern loaded after the
        // starting one.
        shuffleElapsedPatternsTargetCount = cDIFFICULTY_ELAPSED_PATTERNS_TARGET[shuffleDifficultyIndex];

        loadedCoinsPattern = false;
        coinPatternCounter = 0;
        // Trace: ends 1 to 3 load regular patterns, end 4 loads a coin pattern and resets the
        // counter to 0; the coin pattern's own end then counts as 1, so later coin patterns follow
        // every three regular ones.
        coinPatternTarget = 4;

        // Slot 3 is the COINS list, matching LoadPattern's mapping.
        availableCoinPatternsCount = clPatternDefs.pPatternData.pAllPatterns[3].pPattern.Count;
    }

    //--------------------------------------------------------------------
    //----------- ParseFullPattern()
    //----Start parsing a pattern from the end, recursively
    //----Loads new patterns when it reaches the end
    //----Handles difficulty changes
    public void ParseFullPattern()
    {
        bool theLoop = true;
        // Tutorial mode plays its list in order with no coins, shuffling or difficulty steps, and
        // calls Halt after the last pattern instead of loading another.
        if (mode==clEnemyDispenser.MODE_TUTORIAL)
        {
            while (theLoop)
            {
                patternCursor--;
                //-------------- End of pattern
                if (patternCursor < 0)
                {
                    patternIndex++;
                    if (patternIndex >= patternListPointer.pPattern.Count)
                    {
                        Halt();
                        return;
                    }
                    LoadPattern(patternType,patternIndex);
                    theLoop=false;//got to the first pattern step
                }
                else
                {//--------------- Next Step
                    ParseStepInstructions();
                }
            }

            return;
        }

        // Each call emits every remaining step of the loaded pattern, reading the cursor
        // downwards, and stops after loading the next one, so one call plays exactly one pattern.
        while (theLoop)
        {
            patternCursor--;
            //-------------- End of pattern
            if (patternCursor < 0)
            {
                if (dumpPatternDebugData)
                {
                    Debug.Log("P - End of Pattern");
                }

                //-------- Load a Coins pattern
                coinPatternCounter++;
                // The break skips the shuffle and difficulty bookkeeping below, so only pattern
                // ends that lead into a regular pattern advance shufflePatternIndex and
                // shuffleElapsedPatternsCount.
                if (coinPatternCounter>=coinPatternTarget)
                {
                    coinPatternCounter=0;
                    loadedCoinsPattern=true;

                    //--------- Load COIN PATTERN
                    previousPatternType = patternType;
                    LoadPattern(clPatternDefs.ePatternType.COINS,UnityEngine.Random.Range(0,availableCoinPatternsCount));
                    theLoop=false;//got to the first pattern step
                    break;
                }
                else
                {
                    // Leaving a coin pattern: patternType is restored so the difficulty switch
                    // below sees EASY, MEDIUM or HARD rather than COINS.
                    if (loadedCoinsPattern)
                    {
                        loadedCoinsPattern=false;
                        patternType = previousPatternType;
                    }
                }

                shufflePatternIndex++;//always increment the index

                shuffleElapsedPatternsCount++;
                // Example for medium, target 8: the step to HARD comes on the ninth increment, or
                // sooner if the medium shuffle list is shorter and shufflePatternIndex reaches its
                // length first.
                if (shufflePatternIndex>=shufflePatternIndexCount || shuffleElapsedPatternsCount>shuffleElapsedPatternsTargetCount)
                {
                    if (dumpPatternDebugData)
                    {
                        Debug.Log("P - Pattern index looped!");
                    }

                    switch (patternType)
                    {
                        case clPatternDefs.ePatternType.EASY:
                            if (dumpPatternDebugData)
                            {
                                Debug.Log("P - Pattern Type changed to MEDIUM!");
                            }

                            shuffleDifficultyIndex++;

                            shufflePatternIndexCount = clPatternDefs.lstMediumIndexShuffle.Length;

                            //--- Increase scrollFactor
                            clEngine.scrollFactor+=0.1f;

                            patternType = clPatternDefs.ePatternType.MEDIUM;

                            break;
                        case clPatternDefs.ePatternType.MEDIUM:
                            if (dumpPatternDebugData)
                            {
                                Debug.Log("P - Pattern Type changed to HARD!");
                            }

                            shuffleDifficultyIndex++;
                            shufflePatternIndexCount = clPatternDefs.lstHardIndexShuffle.Length;

                            maestro.DecrementEmptyRoad();

                            //--- Increase scrollFactor
                            clEngine.scrollFactor+=0.1f;

                            patternType = clPatternDefs.ePatternType.HARD;

                            break;
                        // HARD has no further level: shuffleDifficultyIndex stays at 2, so the
                        // target stays 99999 and this branch repeats only when the hard list is
                        // exhausted, each time remixing that list and adding 0.2 to scrollFactor.
                        case clPatternDefs.ePatternType.HARD:
                            if (dumpPatternDebugData)
                            {
                                Debug.Log("P - Pattern Type already at HARD! Speed up");
                            }

                            //--- Increase scrollFactor
                            clEngine.scrollFactor+=0.2f;

                            clPatternDefs.mPatternMixer(ref clPatternDefs.lstHardIndexShuffle);

                            maestro.DecrementEmptyRoad();
                            break;

                        case clPatternDefs.ePatternType.TUTORIAL:

                            break;
                    }

                    //------ Reset variables for the new difficulty level
                    shuffleElapsedPatternsCount = 0;
                    shuffleElapsedPatternsTargetCount = cDIFFICULTY_ELAPSED_PATTERNS_TARGET[shuffleDifficultyIndex];

                    shufflePatternIndex = 0;
                    // The first pattern of the new level is entry 0 of the newly selected shuffle
                    // list.
                    patternIndex = GetShufflePatternIndexForCurrentDifficulty();
                }
                else
                {
                    patternIndex = GetShufflePatternIndexForCurrentDifficulty();
                }

                // This only applies in easy, and the replacement is a random index taken directly
                // rather than from the shuffle list; Random.Range with ints excludes the upper
                // bound, so it yields 1 to shufflePatternIndexCount - 1.
                if (patternIndex==0 && shuffleDifficultyIndex==0 && mode!=MODE_TUTORIAL)//Avoid always starting with pattern zero
                {
                    while (patternIndex==0)
                    {
                        patternIndex = UnityEngine.Random.Range(0,shufflePatternIndexCount);
                    }
                }

                //-------- Looping only a pattern
                if (testPatternIndex!=-1)
                {
                    // Resets the counters each time so elapsed-pattern targets are not reached
                    // while testing; LoadPattern then swaps DEBUG_START_AT_PATTERN for
                    // testPatternIndex because the mode is not tutorial.
                    shuffleElapsedPatternsCount = 0;
                    shuffleElapsedPatternsTargetCount = 99999;
                    shufflePatternIndex = 0;

                    LoadPattern(patternType,DEBUG_START_AT_PATTERN);
                }
                else
                {
                    LoadPattern(patternType,patternIndex);
                }
                theLoop=false;//got to the first pattern step
            }
            else
            {//--------------- Next Step
                if (dumpPatternDebugData)
                {
                    Debug.Log("P - Pattern Step; Pattern Index : "+patternIndex+" Cursor: "+patternCursor);
                }

                ParseStepInstructions();
            }
        }
    }

    //Each difficulty level has its own random patterns order. This returns the current order for the current difficulty container
    public int GetShufflePatternIndexForCurrentDifficulty()
    {
        // Indexes above 2 fall back to the hard list; shufflePatternIndex must be below the chosen
        // list's length.
        switch(shuffleDifficultyIndex)
        {
            case 0:
                return clPatternDefs.lstEasyIndexShuffle[shufflePatternIndex];
            case 1:
                return clPatternDefs.lstMediumIndexShuffle[shufflePatternIndex];
            case 2:
                return clPatternDefs.lstHardIndexShuffle[shufflePatternIndex];
            default:
                return clPatternDefs.lstHardIndexShuffle[shufflePatternIndex];
        }
    }

    //--------------------------------------------------------------------
    //-----------
    //----------- ParseStepInstructions()
    //-----------
    private void ParseStepInstructions()
    {
        // Pattern and tutorial modes read the pattern fields; any other mode reads the sequence
        // fields.
        clPatternDefs.stStepperPattern[] theReference;
        int theCursor;
        if (mode==MODE_PATTERN || mode==MODE_TUTORIAL)
        {
            if (dumpPatternDebugData)
            {
                Debug.Log("Parsing PATTERN MODE");
            }
            theReference=patternPointer;
            theCursor=patternCursor;
        }
        else
        {
            if (dumpPatternDebugData)
            {
                Debug.Log("Parsing SEQUENCE MODE");
            }
            theReference=sequencePatternPointer;
            theCursor=sequencePatternCursor;
        }

        //------ Pattern instruction
        switch (theReference[theCursor].patternInstruction)
        {
            //------- No instruction
            case -1:
                break;
            case 1://NEXT STEP

                break;
        }
        //-------- Process sub-steps
        for (int i=0;i<7;i++)
        {
            // Each step holds seven node slots, i from 0 to 6, and i is passed as the second
            // GetNodeIndex argument; instruction 0 spawns, while -1 and 1 do nothing here.
            switch (theReference[theCursor].nodeInstruction[i])
            {
                //------- No instruction
                case -1:
                    break;

                //------- Add enemy
                case 0:
                    // nodeParamA is the factory type index and nodeParamB the placement parameter
                    // forwarded to PlaceEnemyAtNode.
                    int theTypeId = theReference[theCursor].nodeParamA[i];
                    int theParam = theReference[theCursor].nodeParamB[i];

                    //------------- Ask the factory for the enemy type
                    int theGuid = SpawnEnemy(theTypeId);
                    if (theGuid == -1)
                    {
                        Debug.Log("WARNING: Requested enemy with type id: "+theTypeId+" could not be spwaned at the pattern request! Maybe there is not enough cache?");
                    }
                    else
                    {
                        //--- Due to pattern reader mechanic, on short pattern steps ( shorter than 9) the row must be aligned correctly manually
                        //patternStepCorrectionFactor calculation
                        int theCorrectionFactor = 9 - (theReference.Length);

                        //----------------- Send it to maestro
                        int theMaestroNodeIndex = maestro.GetNodeIndex(9-theCursor -1 - theCorrectionFactor,i);
                        // theGuid is the enemyArray index that SpawnEnemy returned.
                        maestro.PlaceEnemyAtNode(theGuid,theMaestroNodeIndex,theParam);
                        if (dumpPatternDebugData)
                        {
                            Debug.Log("P - Instruction Index: "+i+" NI_ENMY "+theTypeId+" param "+theParam+" at node "+theMaestroNodeIndex);
                        }
                    }
                    break;
                //------- New Step
                case 1:
                    break;
            }
        }
    }




    //--------------------------------------------------------------------
    //-----------
    //----------- EvaluateNextPatternReadyToLoad()
    //-----------
    //---- Returne true if can load
    public bool EvaluateNextPatternReadyToLoad()
    {
        // Outside STATE_ACTIVE it does nothing and returns false; otherwise it plays one full
        // sequence or regular pattern and returns true.
        if (currentState!=clEnemyDispenser.STATE_ACTIVE)
        {
            return false;
        }
        if (mode==MODE_SEQUENCE)
        {
            ParseSequencePattern();
            return true;
        }

        ParseFullPattern();
        return true;
    }

    //--------------------------------------------------------------------
    //-----------
    //----------- LoadDifficultyIndex()
    //-----------
    private void LoadDifficultyIndex(int idx)
    {
        // Copies level idx from clLevelDefs.Levels, so idx must be a valid index. The spawn timer
        // is rolled at once: a minimum of 1.5 with a range of 1 gives a first wait between 1.5 and
        // 2.5 seconds.
        currentDifficultyIndex = idx;
        elapsedDifficultyLevelTimeToLive = clLevelDefs.Levels[idx].difficultyLevelTimeToLive;
        minTimeToNextEnemy = clLevelDefs.Levels[idx].minTimeToNewEnemy;
        rangeTimeToNextEnemy = clLevelDefs.Levels[idx].rangeTimeToNewEnemy;
        timeToNextEnemy = minTimeToNextEnemy + UnityEngine.Random.Range(0f, rangeTimeToNextEnemy);
        maxEnemyCount = clLevelDefs.Levels[idx].maxEnemyCount;

        // Collects prefab indices whose enemyDifficultyLevel falls within the level's inclusive
        // min to max range; prefabs at levels 0, 1 and 2 with a range of 1 to 2 yield indices 1
        // and 2.
        enemyTypesAllowed.Clear();
        for (int i = 0; i < enemyFactory.enemyPrefabs.Length; i++)
        {
            if (enemyFactory.enemyPrefabs[i].enemyDifficultyLevel >= clLevelDefs.Levels[idx].minEnemyLevelAllowed && enemyFactory.enemyPrefabs[i].enemyDifficultyLevel <= clLevelDefs.Levels[idx].maxEnemyLevelAllowed)
            {
                this.enemyTypesAllowed.Add(i);
            }
        }
        this.waveIsCleared = false;
    }

    //--------------------------------------------------------------------
    //-----------
    //----------- ResetTimeToNextEnemy()
    //-----------
    private void ResetTimeToNextEnemy()
    {
        this.timeToNextEnemy = minTimeToNextEnemy + UnityEngine.Random.Range(0f, rangeTimeToNextEnemy);
    }

    //--------------------------------------------------------------------
    public int SpawnEnemy(int requestedType)
    {
        // Takes the first free pooled entry of the type and initialises it, returning that
        // enemyArray index, or -1 when the type's pool is exhausted. Entries with bypassEnemyCount
        // are left out of enemyCount, so they neither count toward maxEnemyCount nor delay the
        // enemyCount == 0 checks in Process.
        int itemIndex = enemyFactory.GetEnemyOfTypeIndex(requestedType);

        if (itemIndex!=-1)
        {
            //----------Initiatlize the enemy, and add an enemy
            enemyFactory.enemyArray[itemIndex].Init();

            //---Coins have their own verification. BypassEnemyCount needs to remain FALSE
            if (!enemyFactory.enemyArray[itemIndex].bypassEnemyCount)
            {
                enemyCount++;
            }

            return itemIndex;
        }
        return -1;//Unable to spawn this enemy type
    }
    //--------------------------------------------------------------------------

    public void Init()
    {
        // Must run before any Start...Mode call. Besides fetching the factory and maestro, it
        // passes all three difficulty index lists through mPatternMixer.
        currentState = STATE_IDLE;

        enemyFactory = clGameRefs.pEngine.pScript.enemyFactory;
        maestro = clGameRefs.pEngine.pScript.maestro;

        enemyTypesAllowed = new List<int>();

        enemyCount = 0;
        lastEnemyDumpStepID = -1;


        clPatternDefs.mPatternMixer(ref clPatternDefs.lstEasyIndexShuffle);
        clPatternDefs.mPatternMixer(ref clPatternDefs.lstMediumIndexShuffle);
        clPatternDefs.mPatternMixer(ref clPatternDefs.lstHardIndexShuffle);
    }

    public void StartHeuristicMode()
    {
        // Heuristic mode runs from Process instead of pattern loads, starting at level 0.
        currentState= STATE_ACTIVE;
        mode = MODE_HEURISTIC;
        LoadDifficultyIndex(0);
    }

    //------------------------------------------------------------------------

    public void Finish()
    {
        // STATE_GAME_OVER makes both Process and EvaluateNextPatternReadyToLoad do nothing.
        currentState = STATE_GAME_OVER;
    }
    //--------------------------------------------------------------------------
    public void Process()
    {
        // The timers it drives subtract Time.deltaTime, so it expects one call per frame. Work is
        // done here only in heuristic mode and the boss and wave-halt states; the pattern-based
        // modes advance through EvaluateNextPatternReadyToLoad.
        switch (currentState)
        {
            case STATE_IDLE:

                break;

            case STATE_ACTIVE:

                switch (mode)
                {
                    case 0://PATTERN MODE

                        //nothing to do
                        break;
                    case 3://SEQUENCE MODE

                        //nothing to do
                        break;
                    case 2://TUTORIAL MODE

                        //nothing to do
                        break;
                    case 4://HEURISTIC MODE

                        EvaluateDumpNextEnemy();
                        // While the tutorial is active, the difficulty countdown is frozen.
                        if (!clEngine.tutorialModeActive)
                        {
                            EvaluateDifficultyChange();
                        }
                        break;
                }

                break;

            case STATE_ACTIVE_BOSS:

                // Once every counted enemy of the boss wave is gone, props and fences return and
                // the coins-after-boss sequence starts; StartSequenceMode also sets STATE_ACTIVE
                // itself.
                if (this.enemyCount == 0)
                {
                    clRoadManager.noPropsMode = false;
                    clRoadManager.noFencesMode = false;

                    currentState=STATE_ACTIVE;

                    StartSequenceMode(ref clPatternDefs.cPAT_SEQ_COINS_AFTER_BOSS);
                }
                else
                {
                    //---------- Wait for the wave to be over
                }
                break;

            case STATE_GAME_OVER:

                break;

            case STATE_WAVE_HALT:
                // The state itself remains STATE_WAVE_HALT; only waveIsCleared reports the cleared
                // wave.
                if (this.enemyCount == 0)
                {
                    this.waveIsCleared = true;
                }
                break;

        }
    }

    private void EvaluateDifficultyChange()
    {
        //-------- Handle difficulty level time to live
        this.elapsedDifficultyLevelTimeToLive -= Time.deltaTime;
        // When the time runs out it moves to the next level, and LoadDifficultyIndex reloads the
        // countdown. At the last level it restarts a fixed 30-second countdown instead. Both paths
        // add 0.1 to scrollFactor, so at the last level speed keeps rising every 30 seconds.
        if (this.elapsedDifficultyLevelTimeToLive <= 0f)
        {
            if (currentDifficultyIndex < clLevelDefs.Levels.Length - 1)
            {
                currentDifficultyIndex++;
                Debug.Log("ENEMY DISPENSER: difficulty++");
                LoadDifficultyIndex(currentDifficultyIndex);

                //--- Increase scrollFactor
                clEngine.scrollFactor+=0.1f;
            }
            else
            {
                //--------------- Max difficulty, keep going
                this.elapsedDifficultyLevelTimeToLive = 30f;//reset the cooldown

                Debug.Log("ENEMY DISPENSER: Max difficulty!");

                //--- Increase scrollFactor
                clEngine.scrollFactor+=0.1f;
            }
        }

    }

    private void EvaluateDumpNextEnemy()
    {
        //------------------- Can't spawn if the road is not ready
        if (clRoadManager.GetInstance().currentState == clRoadManager.eRoadState.IDLE)
        {
            return;
        }

        // The timer keeps running below zero while the cap is full, so a spawn happens on the
        // first call after a counted enemy is removed.
        timeToNextEnemy -= Time.deltaTime;

        if (timeToNextEnemy > 0f)
        {
            return;
        }

        if (enemyCount>=maxEnemyCount)
        {
            return;
        }
        //--------------------------------------
        //--------------- New enemy

        //---------- Currently we are only using one enemy type for testing purposes
        int newEnemyType = 0;
        //---------- NOTE: THE ENEMY TYPES ALLOWED LIST IS BEING DISREGARDED
        int enemyId = SpawnEnemy(newEnemyType);//Tell the factory that this enemy type is being requested. Receive guid

        if (enemyId != -1)
        {
            // The timer is rerolled only after a successful spawn, so a failed factory request is
            // retried on the next call.
            currentDifficultyWaveCount--;
            ResetTimeToNextEnemy();

            int newEnemyCoinID=-1;
            //--------- Every few enemies, request a coin since it is a "Coin Dispenser Area"
            if (!clEngine.tutorialModeActive)
            {
                // The coin countdown is frozen during the tutorial.
                nextCoinSpawnCounter--;
            }

            if (nextCoinSpawnCounter <= 0)
            {
                nextCoinSpawnCounter= 5 + UnityEngine.Random.Range(0,4); //--> Spawns between 5 and 8 enemies
                // If the coin request fails, -1 is passed on with the enemy, the same value used
                // when no coin was due.
                newEnemyCoinID = SpawnEnemy(clEnemyFactory.cCOIN);//Receive guid
            }

            maestro.PlaceEnemyAtMaestroDispenser(enemyId,newEnemyCoinID);
        }
        else
        {
            Debug.Log("Unable to dump next enemy type: "+newEnemyType);
        }
    }

    public void NotifyEnemyHasBeenKilled(int enemyIndex)
    {
        // Mirrors SpawnEnemy's counting: only entries without bypassEnemyCount are subtracted,
        // keeping enemyCount equal to the live counted enemies.
        if (!enemyFactory.enemyArray[enemyIndex].bypassEnemyCount)
        {
            enemyCount--;
        }

        if (enemyCount<0)
        {
            Debug.Log("Enemy count went bellow zero with enemy index "+enemyIndex);
        }
    }

    //------------------------------------------------------------------------

    public void Halt()
    {

        // Stops further pattern parsing; Process then sets waveIsCleared once enemyCount reaches
        // 0. Tutorial mode calls this after its last pattern.
        currentState= clEnemyDispenser.STATE_WAVE_HALT;
    }

    //------------------------------------------------------------------------

    public void SendEnemiesUnder()
    {

        // Calls GoUnder on every pooled entry that IsAvailable reports as in use.
        for (int i = 0; i < this.enemyFactory.enemyArray.Length; i++)
        {
            if (!this.enemyFactory.enemyArray[i].IsAvailable())
            {
                this.enemyFactory.enemyArray[i].GoUnder();
            }
        }
    }
}

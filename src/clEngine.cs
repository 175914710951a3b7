using UnityEngine;

/// <summary>
/// Runs a run: it starts the factory, dispenser, maestro and jumper, processes them each frame
/// unless paused, and tells the game manager when the maestro reaches game over.
/// </summary>
public class clEngine : MonoBehaviour
{
	public clMaestro maestro;
	public clJumper jumper;
	public clEnemyFactory enemyFactory;
	public clEnemyDispenser enemyDispenser;
	
	public static bool tutorialModeActive = false;
	public static float scrollFactor = 1.0f;
	
	private const int STATE_IDLE = 0;
	private const int STATE_START = 1;
	private const int STATE_RUNNING = 2;
	private int currentState = STATE_IDLE;
	
	void Awake()
	{
		GameObject lEngine = gameObject;
		clGameRefs.pEngine = new clGenericHolder<clEngine>();
		clGameRefs.pEngine.mAssign(ref lEngine);
		
		// The pool is built once per scene, so its enemies have started before a run places them.
		enemyFactory.Init();
	}
	
	public void mStartGame()
	{
		currentState = STATE_START;
	}
	
	void Update()
	{
		if (clGameData.pPaused)
			return;
		
		switch (currentState)
		{
			case STATE_START:
				scrollFactor = clLevelDefs.Levels[0].defaultScrollFactor;
				enemyDispenser.Init();
				maestro.Init();
				jumper.Init();
				if (tutorialModeActive)
					enemyDispenser.StartTutorialMode();
				else
					enemyDispenser.StartPatternMode();
				currentState = STATE_RUNNING;
				break;
				
			case STATE_RUNNING:
				enemyFactory.Process();
				enemyDispenser.Process();
				maestro.Process();
				jumper.Process();
				if (maestro.currentState == clMaestro.STATE_GAME_OVER)
				{
					currentState = STATE_IDLE;
					clGameRefs.pGameManager.mEventGameOver();
				}
				break;
		}
	}
}

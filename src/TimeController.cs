/*
 * Handles end-of-game slow motion. GameEnded starts lowering timeScale and schedules ResetTime,
 * and Update keeps the physics step in proportion to timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeController : MonoBehaviour
{
	public float timeGameEnded;
	public float timeChangeSpeed;

	protected Coroutine slowTimeRoutine;

	public void GameEnded()
	{
		slowTimeRoutine = StartCoroutine(SlowTime());
		// ResetTime fires after List.gameEndedSlowMoTime seconds of scaled time, so the slowdown
		// itself stretches that wait in real time.
		Invoke("ResetTime", List.gameEndedSlowMoTime);
	}

	protected IEnumerator SlowTime()
	{
		// The last subtraction can take timeScale slightly below timeGameEnded.
		while (Time.timeScale > timeGameEnded)
		{
			Time.timeScale -= Time.deltaTime * timeChangeSpeed;
			yield return null;
		}

		yield return null;
	}
		
	[Beebyte.Obfuscator.SkipRename]
	protected void ResetTime()
	{
		// Stops the routine in case it is still lowering timeScale, so it cannot undo the reset.
		if (slowTimeRoutine != null)
			StopCoroutine(slowTimeRoutine);
		Time.timeScale = List.defaultTimeScale;
	}

	/// <summary>
	/// Scaling fixedDeltaTime keeps physics steps per unscaled second constant: a fixedTimestep of
	/// 0.02 at timeScale 0.5 gives 0.01.
	/// </summary>
	protected void Update()
	{
		//In-game slow-mo
		Time.fixedDeltaTime = List.fixedTimestep * Time.timeScale;
	}
}

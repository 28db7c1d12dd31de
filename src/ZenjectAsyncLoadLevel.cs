/*
 * Loads a scene asynchronously with Zenject extra bindings that run before and after the scene
 * context's own installers.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using ModestTree;
using Zenject;

public class ZenjectAsyncLoadLevel
{
	public static IEnumerator LoadScene(string levelName, bool isAdditive,
		   Action<DiContainer> preBindings,
		   Action<DiContainer> postBindings)
	{
		Assert.That(Application.CanStreamedLevelBeLoaded(levelName),
			"Unable to load level '{0}'", levelName);

		// The bindings are handed over through static SceneContext hooks, so they must be set
		// before loading starts.
		SceneContext.ExtraBindingsInstallMethod = preBindings;
		SceneContext.ExtraBindingsLateInstallMethod = postBindings;
		AsyncOperation operation = SceneManager.LoadSceneAsync(
			levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);

		// While activation is held back, Unity stops progress at 0.9; the loop waits for that
		// point, then activation is allowed and the last yield waits for completion.
		operation.allowSceneActivation = false;
		while (!operation.isDone && operation.progress < 0.9f)
		{
			yield return null;
		}

		operation.allowSceneActivation = true;

		yield return operation;
	}
}

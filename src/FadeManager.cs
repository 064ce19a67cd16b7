/*
 * Loads the named scene after waiting the given seconds in a coroutine. WaitForSeconds uses scaled
 * time, so a timeScale of zero holds the load back.
 */
using System.Collections;
using BelviNia;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeManager : MonoSingleton<FadeManager>
{
    public void JumpScene(string name, float time)
    {
        StartCoroutine(Jump(name, time));
    }

    IEnumerator Jump(string name, float time)
    {
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(name);
    }
}

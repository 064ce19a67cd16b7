/*
 * A persistent singleton whose QuitGame closes the application through Application.Quit.
 */
using UnityEngine;

namespace BelviNia.TJAndroid.Tools
{
    public class TJTools : MonoSingleton<TJTools>
    {
        public void QuitGame()
        {
            Application.Quit();
        }
    }
}

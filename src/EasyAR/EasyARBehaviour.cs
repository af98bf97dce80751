/*
 * Starts EasyAR once per component from Awake with the inspector Key, and forwards application
 * pause, resume and quit to Engine so tracking follows the app's lifecycle.
 */
using UnityEngine;

namespace EasyAR
{
    public class EasyARBehaviour : MonoBehaviour
    {

        [TextArea(1, 10)]
        public string Key;
        /// <summary>
        /// Guards Initialize so that repeated calls, from Awake or elsewhere, build AR only once.
        /// </summary>
        bool initialized = false;

        protected virtual void Awake()
        {
            Initialize();
        }

        protected virtual void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Engine.Pause();
            }
            else
            {
                Engine.Resume();
            }
        }

        protected virtual void OnApplicationQuit()
        {
            Engine.OnApplicationQuit();
        }

        public void Initialize()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
           
            ARBuilder.Instance.InitializeEasyAR(Key);
            // A failed build is only logged; initialized is already true, so a later Initialize
            // call returns early and does not retry.
            if (!ARBuilder.Instance.EasyBuild())
            {
                Debug.LogError("fail to build AR");
            }
        }
    }
}

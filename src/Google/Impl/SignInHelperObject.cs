/*
 * Provides one lazily created SignInHelperObject. In play mode it lives on a new GameObject that
 * is kept across scene loads.
 */
namespace Google.Impl
{
    using UnityEngine;

    public class SignInHelperObject : MonoBehaviour
    {
        private static SignInHelperObject instance;
        internal static SignInHelperObject Instance
        {
            get
            {
                if (instance == null)
                {
                    if (Application.isPlaying)
                    {
                        var singleton = new GameObject("GoogleSignInHelperObject");
                        DontDestroyOnLoad(singleton);
                        instance = singleton.AddComponent<SignInHelperObject>();
                    }
                    else
                    {
                        // Outside play mode the component is made with new, so it is attached to
                        // no GameObject.
                        instance = new SignInHelperObject();
                    }
                }
                return instance;
            }
        }
    }
}

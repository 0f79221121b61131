/*
 * Runs an optional callback once, then destroys the page's GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

public class DestroyBookPage : MonoBehaviour
{
    [HideInInspector]
    public UnityEvent finishFunc;

    public void DestroyThisPage()
    {
        if(finishFunc != null)
        {
            finishFunc.Invoke();
            // Cleared after invoking so a second call before destruction completes does not fire
            // the callback again.
            finishFunc = null;
        }
        Destroy(gameObject);
    }
}

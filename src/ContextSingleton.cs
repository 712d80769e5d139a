/*
 * Keeps process-wide app state, here the unlock purchase flag, in one lazily created instance.
 */
using UnityEngine;

public sealed class ContextSingleton {
    private static volatile ContextSingleton instance;
    private static object syncRoot = new object();

	private bool mIsUnlockPurchased;

    private ContextSingleton() { }

    public static ContextSingleton Instance {
        get 
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, the
            // inner one stops two threads that both saw null from creating two; volatile makes the
            // new instance visible to other threads.
            if (instance == null) 
            {
                lock (syncRoot) 
                {
                    if (instance == null) 
                    	instance = new ContextSingleton();
                }
            }

            return instance;
        }
    }

	public bool IsUnlockPurchased {

		get  {
			// The build flag overrides the stored value, so setting false has no effect while it
			// is on.
			if (Config.IS_FULL_VERSION_WITHOUT_PURCHASES) {
				return true;
			}

			return mIsUnlockPurchased;
		}
		set { 	
			mIsUnlockPurchased = value;
		}
	}

}

/*
 * Lets static code run coroutines: Start queues an IEnumerator, and on its first call creates a
 * persistent "ADThread" object holding this component, whose Update starts every queued routine as
 * a coroutine on Unity's main loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeldatiaTrhead : MonoBehaviour {
    private static GameObject threadGameObject = null;
    /// <summary>
    /// Created together with the GameObject, so it exists whenever threadGameObject is non-null.
    /// </summary>
    private static Queue threadObjectQueue;

    private static void CreateGameObject() {
        threadGameObject = new GameObject("ADThread");
        threadGameObject.AddComponent<TeldatiaTrhead>();
        threadObjectQueue = new Queue();

        DontDestroyOnLoad(threadGameObject);
    }

    public static void Start(IEnumerator routine) {
        if (threadGameObject == null) {
            CreateGameObject();
        }

        threadObjectQueue.Enqueue(routine);
    }

    private void Update() {
        while (threadObjectQueue.Count != 0)
        {
            StartCoroutine(threadObjectQueue.Dequeue() as IEnumerator);
        }
    }
}

/*
 * Polls every frame until every listed statue reports correct, then starts the cutscene opening of
 * the Gate on the same object once; an empty list counts as all correct.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cryptdoor : MonoBehaviour
{
    public List<Statue> statues = new List<Statue>();
    /// <summary>
    /// Latch that stops the polling once the door has opened.
    /// </summary>
    private bool done = false;
    void Update()
    {
        if(!done)
        {
            bool isDone = true;
            foreach (var item in statues)
            {
                if(!item.IsCorrect())
                {
                    isDone = false;
                }
            }
            if(isDone)
            {
                done = true;
                GetComponent<Gate>().CutsceneOpen();
            }
        }
    }
}

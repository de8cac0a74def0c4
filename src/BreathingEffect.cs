/*
 * Makes the object pulse by scaling it uniformly in x and y between MinScale and MaxScale. A
 * coroutine started in OnEnable and stopped in OnDisable does the work. It grows from the current
 * x scale at ToMaxSpeed per second to MaxScale, then shrinks at ToMinSpeed per second to MinScale,
 * forever. The z scale is forced to 1.
 */
using System.Collections;
using UnityEngine;

public class BreathingEffect : MonoBehaviour
{
    public float MaxScale = 1.05f;
    public float MinScale = 0.95f;
    public float ToMaxSpeed = 0.1f;
    public float ToMinSpeed = 0.1f;

    private Coroutine breathing;

    public void OnEnable()
    {
        breathing = StartCoroutine(Breathing());
    }

    public void OnDisable()
    {
        if (breathing != null)
        {
            StopCoroutine(breathing);
            breathing = null;
        }
    }

    IEnumerator Breathing()
    {
        while (true)
        {
            bool end = false;
            while (true)
            {
                // Speed is in scale units per second. With the defaults, going from 0.95 to 1.05
                // takes one second.
                float currScale = transform.localScale.x + Time.deltaTime * ToMaxSpeed;
                if (currScale > MaxScale)
                {
                    currScale = MaxScale;
                    end = true;
                }

                transform.localScale = new Vector3(currScale, currScale, 1.0f);
                // Yielding before the break keeps the clamped end scale on screen for one frame
                // before the direction reverses.
                yield return null;

                if (end)
                    break;
            }

            while (true)
            {
                end = false;
                float currScale = transform.localScale.x - Time.deltaTime * ToMinSpeed;
                if (currScale < MinScale)
                {
                    currScale = MinScale;
                    end = true;
                }

                transform.localScale = new Vector3(currScale, currScale, 1.0f);
                yield return null;

                if (end)
                    break;
            }
        }
    }

}

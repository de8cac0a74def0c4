using UnityEngine;

public class DestoryOnPlayEnd : MonoBehaviour {
    Animator animator;
    ParticleSystem[] allPart;
    void Start() {
        animator = GetComponent<Animator>();
        allPart = GetComponentsInChildren<ParticleSystem>();
        if (animator != null)
            animator.enabled = true;
    }

    void Update() {
        // Particles take precedence: the object is destroyed once all of them have stopped,
        // otherwise once the current state on layer 0 completes a pass (at once without an Animator).
        if (allPart.Length > 0) {
            foreach (var part in allPart)
                if (!part.isStopped)
                    return;
            Destroy(gameObject);
        } else if (animator == null || animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f) {
            Destroy(gameObject);
        }
    }
}

/*
 * Keeps the Animator's JumpDown flag true while this object overlaps a collider named JumpTrigger
 * and false once that overlap ends; Start caches the Animator.
 */
using UnityEngine;

public class AnimTriggers : MonoBehaviour {
		private Animator animator;
		
		void Start () {
			animator=gameObject.GetComponent<Animator>();
		}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "JumpTrigger")
        {
            animator.SetBool("JumpDown",true);
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "JumpTrigger")
        {
            animator.SetBool("JumpDown", false);
        }
    }
    
}

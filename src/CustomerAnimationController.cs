using UnityEngine;

public class CustomerAnimationController : MonoBehaviour
{

    private Animator m_animator;
    // Start is called before the first frame update
    void Start()
    {
        m_animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    } 

    /// <summary>
    /// Both flags are set on every call, so only one of angry or happy is true afterwards.
    /// </summary>
    public void AnimateAngry() {
        m_animator.SetBool("isAngry", true);    
        m_animator.SetBool("isHappy", false);        
        
    }

    public void AnimateHappy() {
        m_animator.SetBool("isHappy", true);    
        m_animator.SetBool("isAngry", false);        
    }
}

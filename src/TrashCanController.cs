/*
 * Swaps a trash can image to its open sprite while a collider tagged "TrashCan" overlaps this
 * trigger, and back to closed when it leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrashCanController : MonoBehaviour {

    public Image m_trashCanImage;
    public Sprite m_trashCanClose;
    public Sprite m_trashCanOpen;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the tag is checked, so an Enter from any second TrashCan-tagged collider also opens
        // it.
        if(collision.gameObject.tag == "TrashCan")
        {
            m_trashCanImage.sprite = m_trashCanOpen;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "TrashCan")
        {
            m_trashCanImage.sprite = m_trashCanClose;
        }
    }

}

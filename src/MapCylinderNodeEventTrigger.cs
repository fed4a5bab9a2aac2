/*
 * Forwards a pointer click on a map cylinder node to the node's MapCylinderNodeScript, unless a
 * tutorial lock applies or the cylinder is still spinning; press and release events are received
 * but do nothing.
 */
using MisaFen;
using UnityEngine;
using UnityEngine.EventSystems;

public class MapCylinderNodeEventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The IgnoreButtonInput lock is checked only during the first-time experience or an active
        // tutorial; otherwise it never blocks clicks.
        if (!TutorialController.Instance.IsFTUEComplete() || TutorialController.Instance.IsAnyTutorialActive())
        {
            IgnoreButtonInput ignoreInput = GetComponent<IgnoreButtonInput>();
            if (ignoreInput != null && ignoreInput.Lock)
            {
                return;
            }
        }

        float currentSpinSpeed = Mathf.Abs(MapCylinderController.Instance.CylinderSpinScript.GetCylinderSpinSpeed());
        // Abs makes direction irrelevant, so a speed of -0.5 becomes 0.5 and the click is dropped.
        if (currentSpinSpeed > 0.1f)
        {
            return;
        }

        MapCylinderNodeScript mapCylinderNodeScript = GetComponent<MapCylinderNodeScript>();
        
        if (mapCylinderNodeScript != null)
        {
            mapCylinderNodeScript.OnClickQuestNode(false, true, false);
        }
    }
}

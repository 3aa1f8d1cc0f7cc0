/*
 * Lets a 3D mesh with a collider act as a clickable button, driven by Unity's mouse-over callbacks
 * rather than the UI event system. The IsActive setter swaps the renderer between the enabled and
 * disabled materials. Hovering an active button shows the hovered material, and a left click calls
 * the overridable OnPress. Every hover also writes the static HoverTime and HintText, which all
 * buttons share.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Button3D : MonoBehaviour
{
    /// <summary>
    /// Shared by every Button3D: it holds the Time.time of the most recent frame in which any
    /// button was hovered.
    /// </summary>
    public static float HoverTime { get; protected set; }
    /// <summary>
    /// The hint of whichever button was hovered last; leaving a button does not clear it.
    /// </summary>
    public static string HintText { get; protected set; }

    public Material enableMaterial;
    public Material hoveredMaterial;
    public Material disableMaterial;

    private bool isActive;
    public bool IsActive
    {
        get { return isActive; }
        protected set
        {
            isActive = value;

            // meRenderer is only assigned in Awake, so this guards a set that happens before Awake
            // has run.
            if (meRenderer != null)
            {
                meRenderer.sharedMaterial = isActive ? enableMaterial : disableMaterial;
            }
        }
    }

    public string hintText = string.Empty;
    protected MeshRenderer meRenderer;

    protected virtual void Awake()
    {
        meRenderer = GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// Unity calls this every frame while the cursor is over the collider, so the click is detected
    /// here with GetMouseButtonDown rather than through a separate click callback.
    /// </summary>
    private void OnMouseOver()
    {
        HoverTime = Time.time;
        HintText = hintText;

        if (IsActive)
        {
            meRenderer.sharedMaterial = hoveredMaterial;
            if (Input.GetMouseButtonDown(0))
            {
                OnPress();
            }
        }
    }

    /// <summary>
    /// Inactive buttons already show the disabled material, so only active ones are restored to the
    /// enabled look.
    /// </summary>
    private void OnMouseExit()
    {
        if (IsActive)
        {
            meRenderer.sharedMaterial = enableMaterial;
        }
    }

    protected virtual void OnPress()
    {
        SoundsController.Play("ui_button_click");
    }
}

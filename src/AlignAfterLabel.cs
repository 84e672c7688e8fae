/*
 * Keeps this object's SpriteText beside a reference SpriteText on the same horizontal line, either
 * after it (to the right) or before it (to the left), with m_forcedOffset as an extra gap. Awake
 * caches both labels, hooks Reposition to text edits on both, and moves this label's anchor to the
 * edge that faces the reference while keeping its upper, middle or lower row. After that, OnEnable
 * and every text edit recompute the x position, and OnDestroy removes both hooks.
 */
using UnityEngine;

/// <summary>
/// The align after label.
/// </summary>
public class AlignAfterLabel : MonoBehaviour
{
    /// <summary>
    /// qty is not handled by either switch, so with that value the label is neither re-anchored nor
    /// moved.
    /// </summary>
    public enum eDM2Align
    {
        Before = 0,
        After,
        qty
    };

    public eDM2Align m_align = eDM2Align.After;

    public GameObject m_refLabelGO;
    private SpriteText m_refLabel;

    private SpriteText m_myLabel;

    /// <summary>
    /// When false, Reposition returns at once and the object stays where it is.
    /// </summary>
    public bool m_isActive = true;

    /// <summary>
    /// Extra distance added in the aligned direction, on top of the reference label's width.
    /// </summary>
    public float m_forcedOffset;

    protected void Awake()
    {
        if (m_refLabelGO == null || m_myLabel)
        {
            Debug.LogError("m_refLabelGO or m_myLabel is null. GameObject name: " + gameObject.name + " Parent name: " + transform.parent.name);
            return;
        }

        m_refLabel = m_refLabelGO.GetComponent<SpriteText>();
        m_refLabel.delOnTextEdit += Reposition;

        m_myLabel = GetComponent<SpriteText>();
        m_myLabel.delOnTextEdit += Reposition;

        switch (m_align)
        {
            case eDM2Align.After:
                // After: the left edge becomes the anchor, so the x that Reposition computes is
                // where this label's text starts.
                if (m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Left || m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Center || m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Right)
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Lower_Left);
                else if (m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Left || m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Center || m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Right)
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Upper_Left);
                else
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
                break;
            case eDM2Align.Before:
                // Before: the right edge becomes the anchor, so this label's text ends at the
                // computed x.
                if (m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Left || m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Center || m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Right)
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Lower_Right);
                else if (m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Left || m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Center || m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Right)
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Upper_Right);
                else
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Middle_Right);
                break;
        }
    }

    protected void OnEnable()
    {
        Reposition();
    }

    protected void OnDestroy()
    {
        m_refLabel.delOnTextEdit -= Reposition;
        m_myLabel.delOnTextEdit -= Reposition;
    }

    public void Reposition()
    {
        if (!m_isActive) return;

        float offsetX = 0.0f;

        // An empty reference text gives no width, so this label sits at the reference's x plus
        // only the forced offset.
        if (m_refLabel.Text != string.Empty)
        {
            offsetX = m_refLabel.TotalWidth;
        }

        switch (m_align)
        {
            case eDM2Align.After:
                // Only x changes, and y and z are kept. Example: reference x 2, width 3, forced
                // offset 0.5 gives 2 + 3 + 0.5 = 5.5 for After, and 2 - 3 - 0.5 = -1.5 for Before.
                gameObject.transform.position = new Vector3((m_refLabel.transform.position.x + offsetX + m_forcedOffset), transform.position.y, transform.position.z);

                break;
            case eDM2Align.Before:
                gameObject.transform.position = new Vector3(m_refLabel.transform.position.x - offsetX - m_forcedOffset, transform.position.y, transform.position.z);
                break;
        }
    }
}

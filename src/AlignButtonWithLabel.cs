/*
 * Moves this button horizontally relative to a reference SpriteText, on the side m_align picks.
 * The new x is built from the reference x, the button's width, a share of the reference text's
 * width set by m_labelAnchor, and m_forcedOffset. Awake caches the label and the button and hooks
 * Reposition to the label's text edits. OnEnable and every edit then reposition, and OnDestroy
 * unhooks. Unlike the label aligner, this never changes any anchor; m_labelAnchor only picks the
 * formula.
 */
using UnityEngine;
/// <summary>
/// The align button with label.
/// </summary>
public class AlignButtonWithLabel : MonoBehaviour
{

    public enum eDM2Align
    {
        Before = 0,
        After,
        qty
    };

    public eDM2Align m_align = eDM2Align.After;

    public GameObject m_refLabelGO;
    private SpriteText m_refLabel;

    private UIButton m_myBtn;

    public bool m_isActive = true;
    /// <summary>
    /// Set in the inspector rather than read from the label. Its column (left, centre or right)
    /// decides whether the label's full width, half of it, or its negative is used.
    /// </summary>
    public SpriteText.Anchor_Pos m_labelAnchor = SpriteText.Anchor_Pos.Middle_Center;

    public float m_forcedOffset;

    protected void Awake()
    {
        if (m_refLabelGO == null)
        {
            Debug.LogError("m_refLabelGO or m_myLabel is null. GameObject name: " + gameObject.name + " Parent name: " + transform.parent.name);
            return;
        }

        m_refLabel = m_refLabelGO.GetComponent<SpriteText>();
        m_refLabel.delOnTextEdit += Reposition;

        // Its width is read on every Reposition, so the GameObject needs a UIButton.
        m_myBtn = GetComponent<UIButton>();
    }

    protected void OnEnable()
    {
        Reposition();
    }

    protected void OnDestroy()
    {
        m_refLabel.delOnTextEdit -= Reposition;
    }

    private void Reposition()
    {
        if (!m_isActive) return;

        float offsetX = 0.0f;

        // Empty reference text contributes no width, leaving only the button width and forced
        // offset.
        if (m_refLabel != null)
        {
            if (m_refLabel.Text != string.Empty)
            {
                offsetX = m_refLabel.TotalWidth;
            }
        }

        switch (m_align)
        {
            case eDM2Align.After:
                // After: centre anchors add half the text width, left anchors subtract the full
                // width, and right anchors add it. Button width and forced offset are added in all
                // three. Example: reference x 1, button width 2, text width 4, forced 0 gives 1 +
                // 2 + 2 = 5 for centre, 1 + 2 - 4 = -1 for left, and 1 + 2 + 4 = 7 for right.
                if (m_labelAnchor == SpriteText.Anchor_Pos.Upper_Center || m_labelAnchor == SpriteText.Anchor_Pos.Lower_Center || m_labelAnchor == SpriteText.Anchor_Pos.Middle_Center)
                    gameObject.transform.position = new Vector3((m_refLabel.transform.position.x + m_myBtn.width + offsetX / 2 + m_forcedOffset), transform.position.y, transform.position.z);
                else if (m_labelAnchor == SpriteText.Anchor_Pos.Upper_Left || m_labelAnchor == SpriteText.Anchor_Pos.Lower_Left || m_labelAnchor == SpriteText.Anchor_Pos.Middle_Left)
                    gameObject.transform.position = new Vector3((m_refLabel.transform.position.x + m_myBtn.width - offsetX + m_forcedOffset), transform.position.y, transform.position.z);
                else	// Right 
                    gameObject.transform.position = new Vector3((m_refLabel.transform.position.x + m_myBtn.width + offsetX + m_forcedOffset), transform.position.y, transform.position.z);
                break;
            case eDM2Align.Before:
                // Before mirrors After: button width and forced offset are subtracted, centre
                // subtracts half the text width, left adds it and right subtracts it. With the
                // same numbers: 1 - 2 - 2 = -3 for centre, 1 - 2 + 4 = 3 for left, and 1 - 2 - 4 =
                // -5 for right.
                if (m_labelAnchor == SpriteText.Anchor_Pos.Upper_Center || m_labelAnchor == SpriteText.Anchor_Pos.Lower_Center || m_labelAnchor == SpriteText.Anchor_Pos.Middle_Center)
                    gameObject.transform.position = new Vector3((m_refLabel.transform.position.x - m_myBtn.width - offsetX / 2) - m_forcedOffset, transform.position.y, transform.position.z);
                else if (m_labelAnchor == SpriteText.Anchor_Pos.Upper_Left || m_labelAnchor == SpriteText.Anchor_Pos.Lower_Left || m_labelAnchor == SpriteText.Anchor_Pos.Middle_Left)
                    gameObject.transform.position = new Vector3((m_refLabel.transform.position.x - m_myBtn.width + offsetX) - m_forcedOffset, transform.position.y, transform.position.z);
                else	// Right
                    gameObject.transform.position = new Vector3((m_refLabel.transform.position.x - m_myBtn.width - offsetX) - m_forcedOffset, transform.position.y, transform.position.z);
                break;
        }
    }
}

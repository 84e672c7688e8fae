/*
 * Places two SpriteText objects around this object's x so that the pair is centred on it with
 * m_spaceBetween between them. Start can first snap this object's local x to a per-device offset,
 * then caches both texts, anchors and aligns the left one to its left edge and the right one to
 * its right edge, hooks Reposition to edits on both, and positions them once. Each later text edit
 * recomputes both positions from the combined width.
 */
using UnityEngine;

/// <summary>
/// The align around labels.
/// </summary>
public class AlignAroundGO : MonoBehaviour
{
    public GameObject m_lhsObject;
    public GameObject m_rhsObject;
    public float m_spaceBetween;

    private SpriteText m_lhsText;
    private SpriteText m_rhsText;

    /// <summary>
    /// Used only when m_useOffset is true. Start writes one of these as local x: the iPad value for
    /// UIIpad and UIIpadRetina, the iPhone value for every other UI type.
    /// </summary>
    public float m_iPadOffset = -0.1066f;
    public float m_iPhoneOffset = -0.3f;
    public bool m_useOffset = true;
    
    protected void Start()
    {
        if (m_useOffset)
        {
            if (CONST.GAME_UI == UIType.UIIpad || CONST.GAME_UI == UIType.UIIpadRetina)
            {
                transform.localPosition = new Vector3(m_iPadOffset, transform.localPosition.y, transform.localPosition.z);
            }
            else
            {
                transform.localPosition = new Vector3(m_iPhoneOffset, transform.localPosition.y, transform.localPosition.z);
            }
        }

        m_lhsText = m_lhsObject.GetComponent<SpriteText>();
        m_rhsText = m_rhsObject.GetComponent<SpriteText>();

        // Anchoring the left text at its left edge and the right text at its right edge lets
        // Reposition place the outer edges and have each text grow inward.
        AdjustAlign(ref m_lhsText, true);
        AdjustAlign(ref m_rhsText, false);

        m_lhsText.delOnTextEdit += Reposition;
        m_rhsText.delOnTextEdit += Reposition;
        Reposition();
    }

    protected void OnDestroy()
    {
        // The text fields are set only in Start, so they can still be null here if the object is
        // destroyed before Start runs.
        if (m_lhsText != null)
        {
            m_lhsText.delOnTextEdit -= Reposition;
        }
        if (m_rhsText != null)
        {
            m_rhsText.delOnTextEdit -= Reposition;
        }
    }

    private void AdjustAlign(ref SpriteText label, bool isLHS)
    {
        // Keeps the anchor's row and changes only its side. An anchor outside these nine cases is
        // left as it is, though the alignment below is still set.
        switch (label.anchor)
        {
            case SpriteText.Anchor_Pos.Lower_Left:
            case SpriteText.Anchor_Pos.Lower_Center:
            case SpriteText.Anchor_Pos.Lower_Right:
                label.SetAnchor(isLHS ? SpriteText.Anchor_Pos.Lower_Left : SpriteText.Anchor_Pos.Lower_Right);
                break;
            case SpriteText.Anchor_Pos.Upper_Left:
            case SpriteText.Anchor_Pos.Upper_Center:
            case SpriteText.Anchor_Pos.Upper_Right:
                label.SetAnchor(isLHS ? SpriteText.Anchor_Pos.Upper_Left : SpriteText.Anchor_Pos.Upper_Right);
                break;
            case SpriteText.Anchor_Pos.Middle_Left:
            case SpriteText.Anchor_Pos.Middle_Center:
            case SpriteText.Anchor_Pos.Middle_Right:
                label.SetAnchor(isLHS ? SpriteText.Anchor_Pos.Middle_Left : SpriteText.Anchor_Pos.Middle_Right);
                break;
        }
        label.SetAlignment(isLHS ? SpriteText.Alignment_Type.Left : SpriteText.Alignment_Type.Right);
    }

    private void Reposition()
    {
        float width = m_lhsText.TotalWidth + m_rhsText.TotalWidth;

        // Example: centre 0, left width 2, right width 3, space 1 gives a half span of (5 + 1) / 2
        // = 3. The right text's right edge goes to 3, so it covers 0..3. The left text's left edge
        // goes to -3, so it covers -3..-1, which leaves a gap of exactly 1.
        m_rhsText.transform.position = new Vector3(gameObject.transform.position.x + ((width + m_spaceBetween) / 2.0f), m_rhsText.transform.position.y, m_rhsText.transform.position.z);
        m_lhsText.transform.position = new Vector3(gameObject.transform.position.x - ((width + m_spaceBetween) / 2.0f), m_lhsText.transform.position.y, m_lhsText.transform.position.z);
    }
}

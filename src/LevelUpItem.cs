/*
 * One selectable item in the level-up popup. SetData shows either a 2D sprite or an instantiated
 * GameItem icon under m_ParentIcon; a click asks the popup to accept the item, and on acceptance
 * marks it and hands it to a LevelUpItemFX that carries it away.
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_Audio;



public class LevelUpItem : MonoBehaviour
{
    public GameObject m_IconSelect;
    public Transform m_ParentIcon;
    public Image m_Image;
    public LevelUpItemFX m_TrailFX;

    LevelUpPopup m_Popup;
    FashionDatas.Data m_Data;

    public void SetData(LevelUpPopup i_Popup, FashionDatas.Data i_Data)
    {
        m_Popup = i_Popup;
        m_Data = i_Data;

        m_IconSelect.SetActive(false);
        // The object is renamed to the item's unique ID.
        gameObject.name = m_Data.m_UniqueID;

        if (!i_Data.m_Use2DIcon)
        {
            // Disable Image
            m_Image.gameObject.SetActive(false);

            // Instantiate Gameitem Icon
            GameObject l_Go = i_Data.m_Asset.Instantiate();
            l_Go.GetComponent<GameItem>().AddInIcon(m_ParentIcon, m_Data);
        }
        else
        {
            m_Image.sprite = m_Data.m_Icon.Load<Sprite>();
        }
    }

    public void OnClickItem()
    {
        // Skips clicks on a destroyed component or before SetData has run.
        if (Equals(this, null)) return;
        if (m_Popup == null) return;
        if (m_Data == null) return;
        if (m_IconSelect == null) return;

        if (m_Popup.OnSelectItem(m_Data))
        {
            m_IconSelect.SetActive(true);

            
            var l_horizontalLayout = GetComponentInParent<HorizontalLayoutGroup>();
            if (l_horizontalLayout != null && m_TrailFX != null)
            {
                // The layout group is removed so it stops repositioning the item once it moves,
                // which affects every child of that group. The effect takes the item's local
                // position, and the item is reparented under m_IconHolder so it travels with it.
                Destroy(l_horizontalLayout);
                var l_FX = Instantiate(m_TrailFX);
                if (l_FX != null)
                {
                    l_FX.transform.SetParent(transform.parent);
                    l_FX.transform.localPosition = transform.localPosition;
                    transform.SetParent(l_FX.m_IconHolder);
                }
            }
        }

        

    }
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Each frame, eases the ScrollRect so the selected direct child of its content stays in view, and
/// fades the up and down arrows.
/// </summary>
[RequireComponent (typeof(ScrollRect))]
public class HScrollToSelected : MonoBehaviour {

	ScrollRect m_ScrollRect;
	RectTransform m_RectTransform;
	RectTransform m_ContentRectTransform;
	RectTransform m_SelectedRectTransform;
	public Image UpArrowContent;
	public Image DownArrowContent;
	public float scrollSpeed = 10f;

	void Awake()
	{
		m_ScrollRect = GetComponent<ScrollRect>();
		m_RectTransform = GetComponent<RectTransform>();

	}
	/// <summary>
	/// Content is read again on every enable, so a content swap made while disabled is picked up.
	/// </summary>
	void OnEnable()
	{
		m_ContentRectTransform = m_ScrollRect.content;

	}

	private void Update()
	{
		UpdateScrollToSelected();
	}

	private void UpdateScrollToSelected()
    {
        GameObject go = EventSystem.current.currentSelectedGameObject;
        // With nothing selected, there is no scrolling and no arrow fade this frame.
        if (go == null) 
        {
        }
        else if (go.transform.parent != m_ContentRectTransform.transform)
        {
            // Only direct children of the content are tracked. Deeper descendants or outside
            // objects leave scroll and arrows as they are.
            return;
        }
        else
        {
            m_SelectedRectTransform = go.GetComponent<RectTransform>();
            Vector3 dif = m_RectTransform.localPosition - m_SelectedRectTransform.localPosition;

            //the height that we can scroll
            float scrollableHeight = m_ContentRectTransform.rect.height - m_RectTransform.rect.height;

            //how low we are from the top of the content;
            float distanceFromTop = m_ContentRectTransform.rect.height - dif.y;

            //where the content is in relation to where we can scroll to, i.e. how far we have currently scrolled
            float currentHeight = m_ScrollRect.normalizedPosition.y * scrollableHeight;

            //how low can be before we need to scroll down
            float lowerLimit = currentHeight - (m_SelectedRectTransform.rect.height / 2) + m_RectTransform.rect.height;

            //how high up can we be before we need to scroll up
            float upperLimit = currentHeight + (m_SelectedRectTransform.rect.height / 2);

            // Example: viewport 300, item 40, currentHeight 100 gives lowerLimit 380 and
            // upperLimit 120. Scrolling starts only when distanceFromTop leaves that range.
            if (distanceFromTop > lowerLimit)
            {
                //the amount we need to scroll
                float deltaY = distanceFromTop - lowerLimit;

                //the amount we need to scroll, represented by the object in position
                float y = currentHeight + deltaY;

                //the y as represented in the normalizedPosition terms
                float normalizedY = y / scrollableHeight;

                //set the new position, or lerp to it
                m_ScrollRect.normalizedPosition = Vector2.Lerp(m_ScrollRect.normalizedPosition, new Vector2(0,normalizedY), scrollSpeed * Time.deltaTime);
            }
            else if (distanceFromTop < upperLimit)
            {
                //the amount we need to scroll
                float deltaY = distanceFromTop - upperLimit;

                //the amount we need to scroll, represented by the object in position
                float y = currentHeight + deltaY;

                //the y as represented in the normalizedPosition terms
                float normalizedY = y / scrollableHeight;


                //set the new position, or lerp to it. Smooth-scroll effect 
                m_ScrollRect.normalizedPosition = Vector2.Lerp(m_ScrollRect.normalizedPosition, new Vector2(0, normalizedY), scrollSpeed * Time.deltaTime);
            }

            // The up arrow hides while the content offset is at most 1.5 item heights; for a
            // 40-high item, that is 60.
            if (m_ContentRectTransform.anchoredPosition.y <= m_SelectedRectTransform.rect.height + m_SelectedRectTransform.rect.height/2)
            {
                // With ignoreTimeScale false, fades follow Time.timeScale and stall at 0.
                UpArrowContent.CrossFadeAlpha(0f, 0.4f, false);
                DownArrowContent.CrossFadeAlpha(1f, 0.4f, false);
            }
            else
            {
                UpArrowContent.CrossFadeAlpha(1f, 0.4f, false);
                if (m_ContentRectTransform.sizeDelta.y < m_ContentRectTransform.localPosition.y + 220)
                    DownArrowContent.CrossFadeAlpha(0f, 0.4f, false);
                else
                    DownArrowContent.CrossFadeAlpha(1f, 0.4f, false);
            }



        }
    }
}

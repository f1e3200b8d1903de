/*
 * After a 0.1 second delay from Start, this component reads the id of the TargetUIPanelView on its
 * parent. It then finds the settings entry for that panel and scales the RectTransform's world
 * position by that entry's factors. The same step can be rerun from the inspector context menu.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Корректировка исполнения вида при лэйаутах
/// </summary>
public class LeyoutElementControlPosition : MonoBehaviour
{
    [System.Serializable]
    public class LeyoutElementPositionSettings
    {
        public Vector3 offsetPosition;
        public int panelId;
    }
    public LeyoutElementPositionSettings[] settings;

    private TargetUIPanelView panelView;
    private RectTransform rectTransform;

    private IEnumerator Start()
    {
        // The delay lets the parent panel and layout settle before the position is read.
        yield return new WaitForSeconds(0.1f);
        SetOffsetPosition();
    }


    /// <summary>
    /// Обновляет позицию 
    /// </summary>
    [ContextMenu("Set settings")]
    public void SetOffsetPosition()
    {
        InitComponent();
        LeyoutElementPositionSettings settings = GetSettings(panelView.id);
        SetSettings(settings);
    }

    /// <summary>
    /// Инициализация компонентов
    /// </summary>
    private void InitComponent()
    {
        if(rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        if(panelView == null)
        {
            // The parent must carry a TargetUIPanelView, because its id selects the settings.
            panelView = transform.parent.GetComponent<TargetUIPanelView>();
        }
    }

    /// <summary>
    /// Получить настройки по заданоому идентификатору
    /// </summary>
    /// <param name="panelId"></param>
    /// <returns></returns>
    private LeyoutElementPositionSettings GetSettings(int panelId)
    {
        if (settings == null)
            return null;
        // The first entry with a matching panelId wins. With no match, the position is left
        // unchanged.
        for (int i =0; i < settings.Length; i++)
        {
            if (settings[i].panelId == panelId)
                return settings[i];
        }
        return null;
    }

    /// <summary>
    /// Установка настроек
    /// </summary>
    /// <param name="settings"></param>
    private void SetSettings(LeyoutElementPositionSettings settings)
    {
        if (settings == null)
            return;
        Vector3 offset = rectTransform.position;
        // The scaling is component-wise. For example, position (200,100,0) with factors (1,0.9,1)
        // becomes (200,90,0). Calling it again compounds the scaling.
        offset.x *= settings.offsetPosition.x;
        offset.y *= settings.offsetPosition.y;
        offset.z *= settings.offsetPosition.z;
        rectTransform.position = offset;
    }
}

/*
 * Builds the main menu entirely in code when the scene starts. It makes sure an event system
 * exists, then creates a screen-space overlay canvas with a full-screen background, a title and
 * two buttons wired to loading the game scene and quitting. CreateText and CreateButton follow the
 * same pattern: parent a new object without keeping world position, add UI components, and size
 * its RectTransform around the canvas centre.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuAuto : MonoBehaviour
{
    public string gameSceneName = "Level1";

    private void Start()
    {
        CreateMenu();
    }

    private void CreateMenu()
    {
        // EventSystem
        if (FindObjectOfType<UnityEngine.EventSystems.EventSystem>() == null)
        {
            // Without an EventSystem and an input module, the buttons would receive no clicks.
            GameObject esGO = new GameObject("EventSystem");
            esGO.AddComponent<UnityEngine.EventSystems.EventSystem>();
            esGO.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
        }

        // Canvas
        GameObject canvasGO = new GameObject("MenuCanvas");
        Canvas canvas = canvasGO.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        canvasGO.AddComponent<CanvasScaler>();
        // GraphicRaycaster lets the event system hit-test this canvas's UI elements.
        canvasGO.AddComponent<GraphicRaycaster>();

        // Фон
        GameObject bgGO = new GameObject("Background");
        bgGO.transform.SetParent(canvasGO.transform, false);
        Image bgImg = bgGO.AddComponent<Image>();
        bgImg.color = new Color(0.05f, 0.05f, 0.1f, 1f);
        // Anchors stretched to the corners with zero sizeDelta make the background fill the canvas
        // at any resolution.
        RectTransform bgRT = bgGO.GetComponent<RectTransform>();
        bgRT.anchorMin = Vector2.zero;
        bgRT.anchorMax = Vector2.one;
        bgRT.sizeDelta = Vector2.zero;

        // Заголовок
        CreateText(canvasGO.transform, "GRAVITATIONAL SHIP", new Vector2(0, 200), new Vector2(800, 100), 60, Color.white);

        // Кнопка Играть
        CreateButton(canvasGO.transform, "ИГРАТЬ", new Vector2(0, 0), new Vector2(300, 70), PlayGame);

        // Кнопка Выход
        CreateButton(canvasGO.transform, "ВЫХОД", new Vector2(0, -100), new Vector2(300, 70), QuitGame);
    }

    /// <summary>
    /// Creates a centred label. pos and size are in canvas units relative to the default centre
    /// anchor, so (0, 200) places the title 200 units above the middle.
    /// </summary>
    private void CreateText(Transform parent, string content, Vector2 pos, Vector2 size, int fontSize, Color color)
    {
        GameObject go = new GameObject("Text_" + content);
        go.transform.SetParent(parent, false);
        Text t = go.AddComponent<Text>();
        t.text = content;
        t.fontSize = fontSize;
        t.color = color;
        t.alignment = TextAnchor.MiddleCenter;
        // Uses the font built into Unity, so no font asset has to be imported.
        t.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
        RectTransform rt = go.GetComponent<RectTransform>();
        rt.anchoredPosition = pos;
        rt.sizeDelta = size;
    }

    /// <summary>
    /// Creates a button whose click calls action, with a child label stretched to fill the button.
    /// </summary>
    private void CreateButton(Transform parent, string label, Vector2 pos, Vector2 size,
        UnityEngine.Events.UnityAction action)
    {
        GameObject btnGO = new GameObject("Button_" + label);
        btnGO.transform.SetParent(parent, false);
        Image img = btnGO.AddComponent<Image>();
        img.color = new Color(0.2f, 0.4f, 0.8f, 1f);
        Button btn = btnGO.AddComponent<Button>();
        btn.onClick.AddListener(action);
        RectTransform rt = btnGO.GetComponent<RectTransform>();
        rt.anchoredPosition = pos;
        rt.sizeDelta = size;

        // Текст кнопки — на весь размер кнопки
        GameObject txtGO = new GameObject("Text");
        txtGO.transform.SetParent(btnGO.transform, false);
        Text t = txtGO.AddComponent<Text>();
        t.text = label;
        t.fontSize = 32;
        t.color = Color.white;
        t.alignment = TextAnchor.MiddleCenter;
        t.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
        RectTransform txtRT = txtGO.GetComponent<RectTransform>();
        txtRT.anchorMin = Vector2.zero;
        txtRT.anchorMax = Vector2.one;
        txtRT.sizeDelta = Vector2.zero;
    }

    public void PlayGame()
    {
        SceneManager.LoadScene(gameSceneName);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}

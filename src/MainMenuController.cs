/*
 * Switches the menu between three panels so that only one is active at a time. Start wires the
 * four buttons to the public Show methods, and both back buttons return to the main panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    [Header("Панели")]
    public GameObject mainPanel;
    public GameObject task1Panel;
    public GameObject task2Panel;

    [Header("Кнопки")]
    public Button task1Button;
    public Button task2Button;
    public Button backToMenuFromTask1;
    public Button backToMenuFromTask2;

    /// <summary>
    /// ShowMainMenu runs first, so the scene always opens on the main panel, whatever active states
    /// the panels were saved with.
    /// </summary>
    void Start()
    {
        // Скрываем все панели, кроме main
        ShowMainMenu();

        // Назначаем функции кнопкам
        task1Button.onClick.AddListener(ShowTask1);
        task2Button.onClick.AddListener(ShowTask2);
        backToMenuFromTask1.onClick.AddListener(ShowMainMenu);
        backToMenuFromTask2.onClick.AddListener(ShowMainMenu);
    }

    /// <summary>
    /// Each Show method sets all three panels, so the result never depends on which panel was
    /// showing before.
    /// </summary>
    public void ShowMainMenu()
    {
        mainPanel.SetActive(true);
        task1Panel.SetActive(false);
        task2Panel.SetActive(false);
    }

    public void ShowTask1()
    {
        mainPanel.SetActive(false);
        task1Panel.SetActive(true);
        task2Panel.SetActive(false);
    }

    public void ShowTask2()
    {
        mainPanel.SetActive(false);
        task1Panel.SetActive(false);
        task2Panel.SetActive(true);
    }
}

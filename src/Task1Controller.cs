using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class Task1Controller : MonoBehaviour
{
    public InputField inputT1; // Поле для ввода t1
    public InputField inputT2; // Поле для ввода t2
    public InputField inputT3; // Поле для ввода t3
    public InputField inputA;  // Поле для ввода A
    public InputField inputB;  // Поле для ввода B

    public TMP_Text outputText; // Поле для отображения результатов (TMP_Text)

    public Button startButton; // Кнопка для запуска симуляции
    public Button stopButton;  // Кнопка для остановки симуляции
    public Button backButton;  // Кнопка для возврата в главное меню

    public GameObject simulationObject; // Объект для симуляции
    private List<Vector3> positions = new List<Vector3>(); // Список для хранения позиций тела

    private bool simulationRunning = false;
    private float currentTime = 0f;
    private float velocity = 0f;
    private float positionX = 0f; // Позиция по оси X для прямолинейного движения
    private float pathLength = 0f; // Переменная для хранения пройденного пути
    private LineRenderer lineRenderer;

    private float t1, t2, t3, A, B;
    private Vector3 initialPosition;

    /// <summary>
    /// The body is forced to the origin before initialPosition is read, so BackToMainMenu always
    /// returns it to (0, 0, 0).
    /// </summary>
    void Start()
    {
        // Устанавливаем позицию объекта в начало (0, 0, 0)
        simulationObject.transform.position = Vector3.zero;
        initialPosition = simulationObject.transform.position; // Сохраняем начальную позицию

        // Назначаем обработчики для кнопок
        startButton.onClick.AddListener(StartSimulation);
        stopButton.onClick.AddListener(StopSimulation);
        backButton.onClick.AddListener(BackToMainMenu);

        // Добавляем начальную позицию в список для LineRenderer
        positions.Add(simulationObject.transform.position);

        // Получаем компонент LineRenderer
        lineRenderer = simulationObject.GetComponent<LineRenderer>();
        if (lineRenderer == null)
        {
            // A LineRenderer is added only when the object lacks one, so an existing one keeps its
            // settings apart from width.
            lineRenderer = simulationObject.AddComponent<LineRenderer>();
        }

        // Начальная настройка LineRenderer
        lineRenderer.positionCount = 1;
        lineRenderer.SetPosition(0, simulationObject.transform.position);
        lineRenderer.widthMultiplier = 0.1f; // Толщина линии

        // Кнопка Stop изначально выключена
        stopButton.interactable = false;
    }

    /// <summary>
    /// TryParse results are ignored: an empty or unreadable field becomes 0, so t2 = 0 ends the run
    /// on the first frame and t1 = 0 starts motion immediately.
    /// </summary>
    void StartSimulation()
    {
        if (simulationRunning) return;

        // Загружаем параметры
        float.TryParse(inputT1.text, out t1);
        float.TryParse(inputT2.text, out t2);
        float.TryParse(inputT3.text, out t3);
        float.TryParse(inputA.text, out A);
        float.TryParse(inputB.text, out B);

        // Инициализация переменных
        currentTime = 0f;
        // Speed starts at 5 rather than 0, so with A = B = 0 the body moves 5 units per second
        // along X.
        velocity = 5f; // Начальная скорость
        positionX = simulationObject.transform.position.x; // Начальная позиция на оси X
        pathLength = 0f; // Сбрасываем путь

        // The path restarts from the current position, not the origin, so a second run continues
        // from where the previous one stopped.
        positions.Clear();
        positions.Add(simulationObject.transform.position); // Добавляем начальную позицию

        // Устанавливаем начальную позицию LineRenderer
        lineRenderer.positionCount = 1;
        lineRenderer.SetPosition(0, simulationObject.transform.position);

        simulationRunning = true;
        outputText.text = "Симуляция запущена!";
        stopButton.interactable = true; // Активируем кнопку Stop
    }

    void StopSimulation()
    {
        if (!simulationRunning) return;

        simulationRunning = false;
        outputText.text += "\nСимуляция остановлена.";
        stopButton.interactable = false; // Делаем кнопку Stop неактивной
    }

    void Update()
    {
        if (simulationRunning)
        {
            float deltaTime = Time.deltaTime;
            currentTime += deltaTime;

            // Если текущее время меньше времени t1, пропускаем изменения положения
            if (currentTime < t1)
            {
                // Before t1 only the clock advances; the body and path stay still.
                return;
            }

            // Вычисляем ускорение и скорость
            float timeDelta = currentTime - t1; // Время с момента t1
            // Acceleration grows linearly from t1: with A = 2, B = 1, one second after t1 it is 3
            // m/s².
            float currentAcceleration = A + B * timeDelta; // Ускорение по времени
            // Explicit Euler step: speed is updated first and the new speed moves the body, so
            // results depend slightly on frame time.
            velocity += currentAcceleration * deltaTime;

            // Обновляем позицию по Ox
            float deltaPositionX = velocity * deltaTime;
            positionX += deltaPositionX;

            // Вычисляем пройденный путь
            pathLength += Mathf.Abs(deltaPositionX);

            // Обновляем позицию объекта
            simulationObject.transform.position = new Vector3(positionX, 0f, 0f);

            // Добавляем новую позицию в список для отрисовки линии
            positions.Add(simulationObject.transform.position);

            // Обновляем LineRenderer новыми точками
            lineRenderer.positionCount = positions.Count;
            lineRenderer.SetPositions(positions.ToArray());

            // Поворачиваем стрелку, указывающую направление движения
            if (velocity < 0.1f)
            {
                simulationObject.transform.rotation = Quaternion.Euler(0f, 90f, 0f); // Стрелка вправо
            }
            else
            {
                simulationObject.transform.rotation = Quaternion.Euler(0f, 270f, 0f); // Стрелка влево
            }

            // Начиная с момента t3 выводим текущие скорость и ускорение
            if (currentTime >= t3)
            {
                // From t3 on this overwrites the text each frame, so only the latest values
                // remain; with t3 > t2 it is never shown.
                outputText.text = $"t3 = {currentTime:F2} с\nСкорость: {velocity:F2} м/с\nУскорение: {currentAcceleration:F2} м/с²"; // Вывод скорости и ускорения
            }

            // Если наступил момент t2, завершаем симуляцию
            if (currentTime >= t2)
            {
                // Appends to whatever text is present, so the final t3 block is kept only if t3 <=
                // t2.
                outputText.text += $"\nСимуляция завершена.\nПройденный путь: {pathLength:F2} м"; // Вывод пройденного пути
                StopSimulation();
            }
        }
    }

    void BackToMainMenu()
    {
        // Останавливаем симуляцию
        simulationRunning = false;
        currentTime = 0f;
        velocity = 0f;
        positionX = 0f;
        pathLength = 0f; // Сбрасываем пройденный путь

        // Сбрасываем направление стрелки
        simulationObject.transform.rotation = Quaternion.Euler(0f, 270f, 0f); // Стрелка влево

        // Очищаем линии и след LineRenderer
        positions.Clear();
        if (lineRenderer != null)
        {
            lineRenderer.positionCount = 0;
        }

        // Возвращаем объект в исходное положение
        simulationObject.transform.position = initialPosition;
    }
}

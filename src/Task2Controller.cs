using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class Task2Controller : MonoBehaviour
{
    public InputField inputT1; // Поле для ввода t1
    public InputField inputT2; // Поле для ввода t2
    public InputField inputT3; // Поле для ввода t3
    public InputField inputA;  // Поле для ввода A
    public InputField inputB;  // Поле для ввода B
    public InputField inputC;  // Поле для ввода C
    public InputField inputD;  // Поле для ввода D

    public TMP_Text outputText; // Поле для отображения результатов

    public Button startButton; // Кнопка для запуска симуляции
    public Button stopButton;  // Кнопка для остановки симуляции
    public Button backButton;  // Кнопка для возврата в главное меню

    public GameObject simulationObject; // Объект для симуляции

    private bool simulationRunning = false;
    private float currentTime = 0f;
    private Vector2 velocity = Vector2.zero; // Скорость в 2D (по Ох и Оу)
    private Vector2 velocityAtT3 = Vector2.zero; // Скорость в момент t3
    private Vector2 position2D = Vector2.zero; // Смещение в 2D
    private float pathLength = 0f; // Пройденный путь
    private LineRenderer lineRenderer;
    private List<Vector3> positions = new List<Vector3>(); // Список позиций для линии

    private float t1, t2, t3, A, B, C, D;
    private Vector3 initialPosition;

    void Start()
    {
        // With no assigned object it looks up the scene by name; if that also fails the next line
        // throws after the error is logged.
        if (simulationObject == null)
        {
            simulationObject = GameObject.Find("SimulationObject");
            if (simulationObject == null)
            {
                Debug.LogError("SimulationObject не найден.");
            }
        }

        // Сохраняем начальную позицию
        initialPosition = simulationObject.transform.position;

        // Назначаем обработчики событий
        startButton.onClick.AddListener(StartSimulation);
        stopButton.onClick.AddListener(StopSimulation);
        backButton.onClick.AddListener(BackToMainMenu);

        // Устанавливаем позицию объекта в начало
        simulationObject.transform.position = initialPosition;

        // Добавляем начальную позицию в список для LineRenderer
        positions.Add(simulationObject.transform.position);

        // Получаем или добавляем компонент LineRenderer
        lineRenderer = simulationObject.GetComponent<LineRenderer>();
        if (lineRenderer == null)
        {
            lineRenderer = simulationObject.AddComponent<LineRenderer>();
        }

        // Начальная настройка LineRenderer
        lineRenderer.positionCount = 1;
        lineRenderer.SetPosition(0, simulationObject.transform.position);
        lineRenderer.widthMultiplier = 0.1f;
        lineRenderer.startColor = Color.green;
        lineRenderer.endColor = Color.red;
        // Sprites/Default is used so the start and end colours appear on the line.
        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));

        outputText.text = "Введите параметры и нажмите 'Start'";
    }

    void StartSimulation()
    {
        // Any unparsable field aborts the start, unlike Task1 which treats it as 0.
        if (!float.TryParse(inputT1.text, out t1) || !float.TryParse(inputT2.text, out t2) ||
            !float.TryParse(inputT3.text, out t3) || !float.TryParse(inputA.text, out A) ||
            !float.TryParse(inputB.text, out B) || !float.TryParse(inputC.text, out C) ||
            !float.TryParse(inputD.text, out D))
        {
            outputText.text = "Ошибка ввода параметров!";
            return;
        }

        // Requires the run to end after t1; t3 is not checked against either.
        if (t2 <= t1)
        {
            outputText.text = "t2 должно быть больше t1!";
            return;
        }

        simulationRunning = true;
        currentTime = 0f;
        velocity = Vector2.zero;
        velocityAtT3 = Vector2.zero;
        // Vector3 to Vector2 drops Z, so the motion plane is at the object's starting X and Y.
        position2D = initialPosition;
        pathLength = 0f; // Сбрасываем пройденный путь

        // Очищаем предыдущий список позиций и сбрасываем LineRenderer
        positions.Clear();
        // Each run restarts from initialPosition, not from where the last run stopped.
        simulationObject.transform.position = initialPosition;
        positions.Add(simulationObject.transform.position);
        lineRenderer.positionCount = 1;
        lineRenderer.SetPosition(0, simulationObject.transform.position);

        // Устанавливаем цвет линии для траектории тела
        lineRenderer.startColor = Color.magenta;  // Линия движения на плоскости
        lineRenderer.endColor = Color.magenta;

        outputText.text = "Симуляция запущена!";
        stopButton.interactable = true; // Активируем кнопку Stop
    }

    /// <summary>
    /// No running check, so pressing Stop repeatedly appends the message each time.
    /// </summary>
    void StopSimulation()
    {

        simulationRunning = false;
        outputText.text += "\nСимуляция остановлена.";

        startButton.interactable = true; // Включаем кнопку Start
        stopButton.interactable = false;  // Выключаем кнопку Stop
    }

    void Update()
    {
        if (!simulationRunning) return;

        float deltaTime = Time.deltaTime;
        currentTime += deltaTime;

        // Если время превышает t2, завершаем симуляцию
        if (currentTime >= t2)
        {
            // Рассчитываем ускорение в момент t3
            float accelerationAtT3X = A + B * (t3 - t1);
            float accelerationAtT3Y = C + D * (t3 - t1);
            Vector2 totalAcceleration = new Vector2(accelerationAtT3X, accelerationAtT3Y);

            // Выводим финальный отчет
            outputText.text =
                $"\nСимуляция завершена.\nПройденный путь: {pathLength:F2} м\n" +
                $"t3 = {t3:F2} с\nСкорость: {velocityAtT3.magnitude:F2} м/с\n" +
                $"(vₓ = {velocityAtT3.x:F2}, v_y = {velocityAtT3.y:F2})\n" +
                $"Ускорение: {totalAcceleration.magnitude:F2} м/с²\n" +
                $"(aₓ = {accelerationAtT3X:F2}, a_y = {accelerationAtT3Y:F2})";
            // Setting the flag directly skips StopSimulation, so no "stopped" line is added to the
            // report.
            simulationRunning = false;

            // Меняем текст кнопки "Stop" на "Start"
            startButton.GetComponentInChildren<TMP_Text>().text = "Start";
            stopButton.interactable = false;

            return;
        }

        // Рассчитываем ускорение в оба направления
        if (currentTime < t1) return; // До t1 ускорение не применяется

        float adjustedTime = currentTime - t1;
        // Each axis has its own linear law: X uses A, B and Y uses C, D, both measured from t1.
        float accelerationX = A + B * adjustedTime;
        float accelerationY = C + D * adjustedTime;

        Vector2 acceleration = new Vector2(accelerationX, accelerationY);

        // Обновляем скорость
        velocity += acceleration * deltaTime;

        // Запоминаем скорость в момент t3
        if (currentTime <= t3)
        {
            velocityAtT3 = velocity;
        }

        // Обновляем позицию в 2D
        Vector2 deltaPosition = velocity * deltaTime;
        position2D += deltaPosition;

        // Обновляем пройденный путь
        pathLength += deltaPosition.magnitude;

        // Обновляем позицию объекта
        simulationObject.transform.position = new Vector3(position2D.x, position2D.y, 0f);

        // Добавляем новую позицию в список для LineRenderer
        positions.Add(simulationObject.transform.position);

        // Обновляем LineRenderer новыми позициями
        lineRenderer.positionCount = positions.Count;
        lineRenderer.SetPositions(positions.ToArray());

        // Поворачиваем объект (стрелку) в сторону движения
        if (velocity.x > 0f)
        {
            simulationObject.transform.rotation = Quaternion.Euler(0f, 270f, 0f);  // Стрелка вправо
        }
        else if (velocity.x < 0f)
        {
            simulationObject.transform.rotation = Quaternion.Euler(0f, 90f, 0f);  // Стрелка влево
        }
    }


    void BackToMainMenu()
    {
        // Останавливаем симуляцию
        simulationRunning = false;
        currentTime = 0f;
        velocity = Vector2.zero;
        position2D = Vector2.zero;
        pathLength = 0f; // Сбрасываем путь
        // The object goes to the origin, not initialPosition, so a later run starts from
        // initialPosition but the body is shown at zero until then.
        simulationObject.transform.position = Vector3.zero;
        simulationObject.transform.rotation = Quaternion.Euler(0f, 270f, 0f);

        // Очищаем линии и след LineRenderer
        positions.Clear();
        if (lineRenderer != null)
        {
            lineRenderer.positionCount = 0;
        }
    }
}

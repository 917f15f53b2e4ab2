/*
 * The in-game UI controller. Start copies the SystemScript settings into the settings widgets.
 * While room 1 is selected, Update writes the widget values back into Sys every frame. It also
 * moves the minimap player icon, keeps the music in step with Sys.Sound, and saves language
 * changes straight away. Room switching, tutorial paging, the ad video and the return to the menu
 * scene are called from UI events. Other settings are written to storage only through Sys.Save:
 * when leaving room 1 for room 0, or in SetLog.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScript : MonoBehaviour
{
    public SystemScript Sys;
    public PlayerScript Player;
    public SteeringWheelScript Steering;
    public GameObject[] Rooms;
    public GameObject[] TutorialRoom;
    public int selectedRoom;
    public int selectTutorial;
    public UnityEngine.UI.Scrollbar SoundBar;
    public UnityEngine.UI.Scrollbar RightLeftBar;
    public UnityEngine.UI.Scrollbar SteeringOrButtonsBar;
    public UnityEngine.UI.Scrollbar SteeringForceBackBar;
    public UnityEngine.UI.Dropdown WheelSensetiveDrop;
    public UnityEngine.UI.Scrollbar SensivityBar;
    public GameObject LoadingObject;
    public UnityEngine.UI.Scrollbar Language;
    public int language;
    public AudioSource Audio;
    public GameObject LogObject;
    public int Proverka;
    public RectTransform PlayerIcon;
    public GameObject LOG;

    public void Start()
    {
        if(Sys.Sound == 1)
        {
            Audio.Play();
        }

        //===========================Значения со штурвала==================
        SteeringForceBackBar.value = Sys.SteeringWheelBack;
        WheelSensetiveDrop.value = Sys.SteeringAngle;
        SoundBar.value = Sys.Sound;
        Language.value = Sys.Language;
        language = Sys.Language;
        SensivityBar.value = Sys.Sensivity;
        // ControlSet packs two choices. 0 is right hand with buttons, 1 is left with buttons, 2 is
        // right with the wheel and 3 is left with the wheel. Other values leave both bars as they
        // are.
        if(Sys.ControlSet == 0)
        {
            //Автомат / Штурвал
            SteeringOrButtonsBar.value = 0f;
            //Правая / Левая
            RightLeftBar.value = 1f;
        }
        if (Sys.ControlSet == 1)
        {
            SteeringOrButtonsBar.value = 0f;
            RightLeftBar.value = 0f;
        }
        if (Sys.ControlSet == 2)
        {
            SteeringOrButtonsBar.value = 1f;
            RightLeftBar.value = 1f;
        }
        if (Sys.ControlSet == 3)
        {
            SteeringOrButtonsBar.value = 1f;
            RightLeftBar.value = 0f;
        }
        //===================================================================



        if(Sys.Log < 2)
        {
            LOG.SetActive(true);
        }
    }
    //=========================Обработка========================
    void Update()
    {
        // Maps world x and z linearly onto the icon: scale by 1.5, then subtract 262.2. For
        // example, world x 100 gives -112.2.
        PlayerIcon.transform.localPosition = new Vector2(Player.transform.position.x * 1.5f - 262.2f, Player.transform.position.z * 1.5f - 262.2f);
        // Proverka makes this check run only on the first Update.
        if(Proverka == 0)
        {
            if(Sys.Log < 2)
            {
                LogObject.SetActive(true);
            }
            Proverka = 1;
        }
        if (Sys.Sound == 0 & Audio.isPlaying)
        {
            Audio.Stop();
        }
        else if (Sys.Sound == 1 && Audio.isPlaying == false)
        {
            Audio.Play();
        }

        // The language cache makes the change save once rather than every frame.
        if (Mathf.RoundToInt(Language.value) != language)
        {
            language = Mathf.RoundToInt(Language.value);
            Sys.Language = language;
            Sys.Save();
        }
        if (selectedRoom == 1)
        {
            // These writes repeat every frame while room 1 is open. They are saved only when
            // leaving to room 0, or by a language change.
            Sys.SteeringWheelBack = Mathf.RoundToInt(SteeringForceBackBar.value);
            Sys.SteeringAngle = WheelSensetiveDrop.value;
            Sys.Sound = Mathf.RoundToInt(SoundBar.value);
            Sys.Language = Mathf.RoundToInt(Language.value);
            Sys.Sensivity = SensivityBar.value;
            // This is the inverse of the Start mapping, using exact equality. Any bar value other
            // than 0 counts as right hand or steering wheel.
            if (RightLeftBar.value == 0f)
            {
                if (SteeringOrButtonsBar.value == 0f)
                {
                    //Левая и Автомат
                    Sys.ControlSet = 1;
                }
                else
                {
                    //Левая и Штурвал
                    Sys.ControlSet = 3;
                }
            }
            else
            {
                if (SteeringOrButtonsBar.value == 0f)
                {
                    //Правая и Автомат
                    Sys.ControlSet = 0;
                }
                else
                {
                    //Правая и Штурвал
                    Sys.ControlSet = 2;
                }
            }
        }
    }
    //Открытие менюшки
    public void MenuOpen()
    {
        // Room 3 works as an overlay. selectedRoom is not changed, and SelectRoom(3) only hides it
        // again.
        Rooms[3].SetActive(true);
    }
    //Выбор комнаты
    public void SelectRoom(int roomIndex)
    {
        //Если кнопку выхода нажали в самой игре, то завершить езду была выбрана и загрузка данных
        int _previousRoom = selectedRoom;
        
        //Если комната уже на обучении, то переключить на первую страницу
        if(selectedRoom == 2)
        {
            // Whenever the selection changes while the tutorial is selected, the tutorial goes
            // back to page 0 so it starts from the first page next time.
            TutorialRoom[selectTutorial].SetActive(false);
            selectTutorial = 0;
            TutorialRoom[selectTutorial].SetActive(true);
        }

        //Если нужно выйти из окна, то просто выходим
        if(roomIndex == 3)
        {
            Rooms[roomIndex].SetActive(false);
        }
        else
        {
            //Если кнопка не выхода из игры
            Rooms[selectedRoom].SetActive(false);
            // Deactivating before activating means reselecting the same room leaves it active.
            Rooms[roomIndex].SetActive(true);
            selectedRoom = roomIndex;
            //Если кнопка завершения езды и вывалила окно сборки
            if(roomIndex == 0)
            {
                // Only when leaving room 1 for room 0: control is reset, sound reapplied and
                // settings saved.
                if (_previousRoom == 1)
                {
                    Player.ResetCarControl();

                    if (Sys.Sound == 0)
                    {
                        Audio.Stop();
                    }
                    if (Sys.Sound == 1)
                    {
                        Audio.Play();
                    }
                    Sys.Save();
                }
            }
        }
    }

    public void VideoPlay()
    {
        // Needs an object tagged Ad that has an AdScript.
        GameObject.FindWithTag("Ad").GetComponent<AdScript>().ShowVideo();
    }

    //Переход в главное меню
    public void MainMenu()
    {
        LoadingObject.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Scene_menu");
    }
    //Страницы обучения
    public void Tutorial(int direction)
    {
        TutorialRoom[selectTutorial].SetActive(false);
        selectTutorial += direction;
        // Wrapping only handles steps of ±1. For example, -1 from page 0 goes to the last page,
        // and +1 from the last page goes to 0.
        if (selectTutorial == -1)
        {
            selectTutorial = TutorialRoom.Length - 1;
        }
        if (selectTutorial == TutorialRoom.Length)
        {
            selectTutorial = 0;
        }
        TutorialRoom[selectTutorial].SetActive(true);
    }

    public void SetLog()
    {
        Sys.Log = 2;
        Sys.Save();
    }
}

using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    // Referencje do GameManagera najwyższego rzędu.
    public static GameManager Instance;

    // Layery
    public LayerMask groundMask;
    public LayerMask wallMask;
    public LayerMask interactiveItemsMask;

    public AnimationCurve levelNameAlphaCurve;

    public Text g_levelName;
    public Text g_resetText;
    public Transform g_canvas;

    public float levelNameShowDuration = 5f;

    // Początek funkcji
    void Start()
    {
        // Zapewnia że Instance nigdy nie zginie i nie będzie wielu Instance.
        if (Instance == null)
        {
            // The first instance becomes Instance and later ones are destroyed.
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        g_canvas.gameObject.SetActive(true);

        // Persists across scene loads, so its masks and UI are shared by every level.
        DontDestroyOnLoad(gameObject);
    }
}

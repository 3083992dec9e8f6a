// Stand-in for TextMeshPro (TMPro): the text components whose text the game's scripts set and read.
using UnityEngine;

namespace TMPro;

public class TMP_InputField : MonoBehaviour { public string text; }
public class TextMeshProUGUI : MonoBehaviour { public string text; }

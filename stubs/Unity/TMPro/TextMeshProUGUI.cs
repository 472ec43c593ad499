// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI (the UI text component; all state lives in TMP_Text).
namespace TMPro
{
}

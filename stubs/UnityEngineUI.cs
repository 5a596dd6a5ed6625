// Stand-in for Unity's UI module: the one type that the scripts name.
namespace UnityEngine.UI;

public class Slider : MonoBehaviour
{
}

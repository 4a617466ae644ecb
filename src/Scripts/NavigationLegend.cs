using UnityEngine;

// Leyenda de botones de navegación de una pantalla
public class NavigationLegend : MonoBehaviour
{
}

/*
 * Each frame copies GameRespawn's static death count and shows it in the assigned TextMeshPro
 * label.
 */
using UnityEngine;
using TMPro;

public class DeathCounterScript : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI DeathCounterText;
    private static int deaths;

    // Update is called once per frame
    private void Update()
    {
        deaths = GameRespawn.death;
        DeathCounterText.text = System.Convert.ToString(deaths);
    }
}

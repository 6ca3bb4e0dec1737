/*
 * Win screen that counts the completion percentage up one step at a time. It lights up to three
 * coins as the count passes each third and spawns a particle burst at each coin.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WinCanvasController : MonoBehaviour
{
    public List<Image> coins = new List<Image>();   
    public List<bool> coins_bool = new List<bool>();
    public Color color_on,color_off;
    public Text finalScore;
    public ParticleSystem effect_1;
    /// <summary>
    /// Counts up to the collected share of scene items. Score 5 of 6 gives 83.33, so the loop runs
    /// 84 times and ends at 84 with coins 0 and 1 lit. Each step waits 0.07 s.
    /// </summary>
    IEnumerator addScoreOneByOne()
    {
        int final_value = 0;
        float percent = ((float)SceneController.Instance.Score / (float) SceneController.Instance.totalItemsInScene) * 100;
        for(int i =0; i < percent; i++)
        {
            // The tick sound starts only when the effects source is silent, so ticks do not stack.
            if (!SoundManager.Instance.efxSource.isPlaying)
            {
                SoundManager.Instance.efxSource.PlayOneShot(ResourcesController._Instance.count);
            }
            yield return new WaitForSeconds(0.07f);
            final_value++;
            // coins_bool keeps each coin from lighting twice, and coins and coins_bool need three
            // entries each. The third coin needs the count to reach 100.
            if (final_value > 33 && !coins_bool[0])
            {
                coins_bool[0] = true;
                coins[0].color = color_on;
                WinEffect(0);
                // The tick is stopped so the win sound plays alone.
                SoundManager.Instance.efxSource.Stop();
                SoundManager.Instance.efxSource.PlayOneShot(ResourcesController._Instance.winEffect);
            }
            if (final_value > 66 && !coins_bool[1])
            {
                coins_bool[1] = true;
                coins[1].color = color_on;
                WinEffect(1);
                SoundManager.Instance.efxSource.Stop();
                SoundManager.Instance.PlaySingle(ResourcesController._Instance.winEffect);
            }
            if (final_value > 99 && !coins_bool[2])
            {
                coins_bool[2] = true;
                coins[2].color = color_on;
                WinEffect(2);
                SoundManager.Instance.efxSource.Stop();
                SoundManager.Instance.PlaySingle(ResourcesController._Instance.winEffect);
            }
            finalScore.text = final_value.ToString()+" / 100 %";
        }
    }

    public void WinEffect(int i)
    {
        Vector3 position = coins[i].transform.position;
        // The particles are turned -90 degrees about X and scaled to 1 whatever the prefab's
        // scale.
        Quaternion rot = Quaternion.Euler(-90, 0, 0);
        ParticleSystem spawnedEffect = Instantiate(effect_1, position, rot);
        spawnedEffect.transform.localScale = new Vector3(1, 1, 1);
    }
}

/*
 * A pickup that grants its reward the moment it starts, then blinks its sprite until it is
 * destroyed after timeBeforeDestroy seconds. Coins and gems both add item to the score and to the
 * scene's item total, while health adds item to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnCollectibleItem : MonoBehaviour
{
    public enum SpawnCollectiblesType {health, coins, gems};

    public SpawnCollectiblesType itemType = SpawnCollectiblesType.coins;
    public float timeBeforeDestroy;
    public int item;

    SpriteRenderer _renderer;

    void Start()
    {
        _renderer = GetComponent<SpriteRenderer>();
        ApplyItem();

        Destroy(gameObject, timeBeforeDestroy);
        StartCoroutine("blink");
    }

    private void ApplyItem()
    {
        switch (itemType)
        {
            case SpawnCollectiblesType.coins:
                SceneController.Instance.AddScore(item);
                SceneController.Instance.totalItemsInScene += item;
                break;
            case SpawnCollectiblesType.health:
                SceneController.Instance._playerController.AddHealth(item);
                break;
            case SpawnCollectiblesType.gems:
                SceneController.Instance.AddScore(item);
                SceneController.Instance.totalItemsInScene += item;
                break;
        }
    }

    public IEnumerator blink()
    {
        // Each cycle lasts 0.4 seconds, so 100 cycles blink for up to 40 seconds. A shorter
        // timeBeforeDestroy ends the blinking early along with the object.
        for(int i = 0;i < 100; i++)
        {
            _renderer.enabled = false;
            yield return new WaitForSeconds(.2f);
            _renderer.enabled = true;
            yield return new WaitForSeconds(.2f);
        }   
    }
}

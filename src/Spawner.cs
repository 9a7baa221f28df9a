/*
 * Creates spawnCount rabbit copies once at start, each at a random point of spawnArea at
 * spawnHeight; the rect's y range is used for world z.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

    public GameObject rabbit;
    public int spawnCount = 100;
    public float spawnHeight;

    public Rect spawnArea = new Rect(120, 100, 720, 800);

    private void Start() {
        for(int i = 0; i < spawnCount; i++) {
            // The rotation builds up across iterations, and each copy takes the spawner's rotation
            // at that moment.
            this.transform.Rotate(new Vector3(0, Random.Range(0f, 360f), 0));

            Vector3 spawnPosition = new Vector3(Random.Range(spawnArea.xMin, spawnArea.xMax), spawnHeight, Random.Range(spawnArea.yMin, spawnArea.yMax));

            Instantiate(rabbit, spawnPosition, this.transform.rotation);
        }
    }
	
    private void Update() {}
}

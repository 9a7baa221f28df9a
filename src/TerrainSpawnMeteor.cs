/*
 * While Fire1 is held, this fires at most one asteroid every clickDelay seconds. A ray from
 * MainCamera through the mouse finds a surface point, and the asteroid appears AsteroidSpawnHeight
 * above it. Its type comes from the DrawQueue on AmmoQueue.
 */
using UnityEngine;

public class TerrainSpawnMeteor : MonoBehaviour {
	public Camera MainCamera;
	public GameObject StandardAsteroid;
	public GameObject BigAsteroid;
	public GameObject ClusterAsteroid;
	public GameObject SpeedAsteroid;
    public GameObject AmmoQueue;
	public float AsteroidSpawnHeight;

	private float clickTime;
	public float clickDelay = 0.5f;

    private void Update() {
        // clickTime starts at zero, so the first shot is allowed once Time.time reaches
        // clickDelay.
        if(Input.GetButton("Fire1") && Time.time - clickTime >= clickDelay) {
            Ray ray = MainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if(Physics.Raycast(ray, out hit)) {
                Vector3 hitPos = hit.point;
                hitPos.y += AsteroidSpawnHeight;

                // Values 0 to 3 pick the four prefabs in order; any other value spawns nothing but
                // still starts the cooldown.
                int nextItem = AmmoQueue.GetComponent<DrawQueue>().GetNextItem();

                if(nextItem == 0) {
                    Instantiate(StandardAsteroid, hitPos, Quaternion.identity);
                }
                else if(nextItem == 1) {
                    Instantiate(BigAsteroid, hitPos, Quaternion.identity);
                }
                else if(nextItem == 2) {
                    Instantiate(ClusterAsteroid, hitPos, Quaternion.identity);
                }
                else if(nextItem == 3) {
                    Instantiate(SpeedAsteroid, hitPos, Quaternion.identity);
                }

                // The cooldown restarts only after a ray hit, so a miss lets the next frame try
                // again.
                clickTime = Time.time;
            }
        }
    }
}

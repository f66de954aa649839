using UnityEngine;

public class SnakeControler : MonoBehaviour {

    public int totalShells;
    [SerializeField]
    private GameObject _shell;
    [SerializeField]
    private float _shellLength = 20;

    private void Start()
    {
        // Carriages follow the head as its children, each one shell length behind the one before.
        for (int i = 1; i <= totalShells; i++)
        {
            Instantiate(_shell, transform.position + Vector3.forward * (_shellLength * i), Quaternion.identity, transform);
        }
    }

    public void DestroyMe()
    {
        Destroy(gameObject);
    }
}

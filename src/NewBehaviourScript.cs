/*
 * Empty component: Start and Update do nothing, so attaching it adds no behaviour.
 */
using TMPro;
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
  

    // Start is called before the first frame update
    void Start()
    {
      
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}

using UnityEngine;
using UnityEngine.UI;

public class RankItem : MonoBehaviour
{
    public GameObject rank1;
    public GameObject rank2;
    public GameObject rank3;
    public Text rankOther;
    public Text nameText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// rank is zero-based; 0 to 2 show medal objects and higher values show the number rank + 1.
    /// </summary>
    public void SetItem(int rank,string name)
    {
        rank1.SetActive(rank == 0);
        rank2.SetActive(rank == 1);
        rank3.SetActive(rank == 2);
        rankOther.gameObject.SetActive(rank > 2);
        rankOther.text = (rank + 1)+"";
        nameText.text = name;
    }
}

/*
 * Builds the exchange list at start. For each static entry with a positive piece cost, it
 * instantiates the row prefab, removes any UIPanel on the copy, binds and refreshes the entry,
 * parents it under this table and repositions the table.
 */
using UnityEngine;

public class ExchangeMinggeController : MonoBehaviour {
	public GameObject ExchangeMinggeObject;
	
	// Use this for initialization
	void Start () {
		GameObject gob = null;
		for(int i = 0; i < Client.GameFileData.BaseData.baseMingge.Length;i++)
		{
			if(Client.GameFileData.BaseData.baseMingge[i].mingge_piece_num > 0)
			{
				gob = (GameObject)Instantiate(ExchangeMinggeObject);
				if(gob.GetComponent<UIPanel>()!=null)
				{
					Destroy(gob.GetComponent<UIPanel>());
				}
				gob.GetComponent<ExchangeMinggeObject>().baseMingge = Client.GameFileData.BaseData.baseMingge[i];
				gob.GetComponent<ExchangeMinggeObject>().Refresh();
				gob.transform.parent = transform;
				gob.transform.localScale = new Vector3(1,1,1);
				gob.transform.localPosition = new Vector3(0,0,-5);
				this.gameObject.GetComponent<UITable>().Reposition();
			}
		}
	}
}

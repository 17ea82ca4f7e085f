/*
 * Passes a click on a monster icon to the panel's BookController, along with the icon's name,
 * which MonsterBuild sets to the book_id.
 */
using UnityEngine;
using Client;
using GameLib.GameService;
public class MonsterBookController : MonoBehaviour
{

    private BookController bookController;

    void Start()
    {
        bookController = SceneControl.BookPanel.GetComponent<BookController>();
    }

    void Update()
    {

    }
    void OnClick()
    {
        bookController.MonsterInfo(transform.name);
    }
}

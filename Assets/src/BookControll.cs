/*
 * Toggles a book between selected and unselected on ray events and highlights it while pointed at.
 * RayIn shows the highlight, RayOut keeps it only while the book is selected, and RayClick flips
 * the selection and fires the matching "bookopen" or "bookdown" trigger on the parent Animator.
 */
using UnityEngine;

public class BookControll : MonoBehaviour 
{

    public GameObject SelecteEffects;
    private PageController _pageController;
    private Animator _animator;
    private bool _select = false;


	void Start () 
    {
        _animator = GetComponentInParent<Animator>();
        _pageController = GetComponentInParent<PageController>();
        SelecteEffects.SetActive(false);
		
	}
	
    void RayIn()
    {
        SelecteEffects.SetActive(true);
    }
    void RayOut()
    {
        if (_select)
        {

            SelecteEffects.SetActive(true);
        }
        else
        {
            SelecteEffects.SetActive(false);
        }
    }

    void RayClick()
    {

        _select = !_select;
        if (_select)
        {
            _animator.SetTrigger("bookopen");
        }
        else
        {
            _animator.SetTrigger("bookdown");
        }
    }

    public bool GetIsSelect()
    {
        return _select;
    }


}

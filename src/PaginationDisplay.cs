/*
 * Drives a page indicator with back and next buttons over pages 1 to maxPages. A button release
 * raises OnPageChanged with the neighbouring page, but the shown page changes only when a listener
 * calls SetPage.
 */
using System;
using UnityEngine;

public class PaginationDisplay : MonoBehaviour
{
	public InputElement backButton;
	public InputElement nextButton;
	public tk2dTextMesh pageText;

	private int page = 1;
	private int maxPages = 10;

	public event Action<int> OnPageChanged;

	public void SetPage(int page)
	{
		SetPage(page, maxPages);
	}

	public void SetPage(int page, int maxPages)
	{
		this.page = page;
		this.maxPages = maxPages;
		
		// Back is hidden on page 1 and next on the last page, so a single-page display hides both.
		backButton.gameObject.SetActiveRecursively(page != 1);
		nextButton.gameObject.SetActiveRecursively(page != maxPages);
		
		pageText.text = "Page: " + page.ToString().ZeroPadLeft(3) + "/" + maxPages.ToString().ZeroPadLeft(3);
		pageText.Commit();
	}

	public int GetCurrentPage()
	{
		return page;
	}

	void OnEnable()
	{
		// Paired with the removals in OnDisable so re-enabling does not add a second handler.
		backButton.inputAction += HandleInputAction;
		nextButton.inputAction += HandleInputAction;
	}

	void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action != InputElement.InputAction.UP)
			return;
		
		if (element == backButton)
		{
			RaisePageChange(page - 1);
		}
		else if (element == nextButton)
		{
			RaisePageChange(page + 1);
		}
	}

	void RaisePageChange(int newPage)
	{
		// Pages outside 1..maxPages, or a change with no listeners, are ignored.
		if (newPage >= 1 && newPage <= maxPages && OnPageChanged != null)
			OnPageChanged(newPage);
	}

	void OnDisable()
	{
		backButton.inputAction -= HandleInputAction;
		nextButton.inputAction -= HandleInputAction;
	}
}

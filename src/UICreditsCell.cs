/*
 * Cell that copies one credits entry's full name and involvement into labels.
 */
using UnityEngine;

public class UICreditsCell : UICell
{
	public UILabel nameLabel;
	public UILabel involvementLabel;

	public void Refresh(Credits credits)
	{
		nameLabel.text = credits.fullName;
		involvementLabel.text = credits.involvement;
	}
}

/*
 * Pairs two GN_UI gauges. UseTransam activates both, GNEnd deactivates both, TransamEnd
 * deactivates only Transam, and Setup prepares one of them chosen by is_gn.
 */
using UnityEngine;

public class DekiUI : MonoBehaviour
{
	public	GN_UI		GN = null;
	public	GN_UI		Transam = null;

	public void Init()
	{
		GN.Init( true );
		Transam.Init( false );
	}

	public void SetBar( float gn, float transam )
	{
		GN.SetBar( gn );
		Transam.SetBar( transam );
	}

	public void UseGN()
	{
		GN.Active( 0.5f );
	}

	public void UseTransam()
	{
		GN.Active( 0.5f );
		Transam.Active( 0.5f );
	}

	public void GNEnd()
	{
		GN.DeActive( 0.5f );
		Transam.DeActive( 0.5f );
	}

	public void TransamEnd()
	{
		Transam.DeActive( 0.5f );
	}

	public void UpdateUI( float t )
	{
		GN.UpdateUI( t );
		Transam.UpdateUI( t );
	}

	public void Setup( bool is_gn )
	{
		if( is_gn == true )
		{
			GN.Setup();
		}
		else
		{
			Transam.Setup();
		}
	}
};

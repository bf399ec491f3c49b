/*
 * Declares a mutable change record holding an item Guid, several text fields, a nullable CRC, a
 * side, a view pair and a compare state.
 */
using SollaRo.Razl.Models;
using System;

namespace SollaRo.Razl.ViewModel
{
	public interface IChangeDetail
	{
		Guid Id{get;set;}
		string Path{get;set;}
		string Action{get;set;}
		string User{get;set;}
		string Language{get;set;}
		string Version{get;set;}
		uint? ItemCrc{get;set;}
		Side Side{get;set;}
		SitecoreItemPairView ItemViewPair{get;set;}

		ItemCompareState CompareState{get;set;}
	}
}

/*
 * Kinds of fact value; the name enters each fact's UID chain.
 */
#nullable enable

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Facts
{
	public enum FactType
	{
		Number,
		QName,
		Date,
		String,
		Boolean
	}
}

namespace PelvoTor.RoamerGUI
{
	using PelvoTor.controls;

	/// <summary>
	/// Provides lazy access to the shared document instance.
	/// </summary>
	public static class NWDocument
	{
		/// <summary>
		/// Gets the base object.
		/// </summary>
		/// <value>The document.</value>
		public static Document Document
		{
			// Created on first read and then kept, so every viewer shares the same Document
			// instance.
			get
			{
				if (roamerDoc == null)
				{
					roamerDoc = new Document();
				}

				return roamerDoc;
			}
		}

		private static Document roamerDoc;
	}
}

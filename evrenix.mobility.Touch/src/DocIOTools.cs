/*
 * Fills Word templates with the data of a reading report, a quote or an intervention, then renders
 * the result to PDF through DocIO. Each MergeToPDF overload loads the template bytes and resolves
 * placeholder fields outside titled tables against the root object. It then refreshes the document
 * fields and fills each titled table by cloning its second row once per item. GeneratePDF writes
 * the file at the end. Placeholder text goes from ParseField to ParseText to Correspondance, which
 * walks a dotted path through ObjetReflexion and ends in ValeurReflexion, which turns the last
 * member into display text.
 */
using System.Web;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

using static ZenriVan.Data.Referentiel;

using evrenix.mobility.Touch.Cultures;

namespace evrenix.mobility.Touch
{
	using tools;

	using core;


	using dao;

	using static data.Referentiel;

	using engine;
	using static engine.Sync;

	using Plugin.Media.Abstractions;

	using Syncfusion.DocIO;
	using Syncfusion.DocIO.DLS;
	using Syncfusion.DocIORenderer;
	using Syncfusion.Drawing;
	using Syncfusion.Pdf;


	using ViewForms.Resources;

	/// <summary>
	/// Keeps no state of its own; everything it reads comes from arguments, Engine.CurrentUser, the
	/// factory singletons, offline data and files on disk.
	/// </summary>
	public static class DocIOTools
	{

		/// <summary>
		/// Uses 28.3465 points per centimetre, rounded to two decimals; for example 0.9 cm gives
		/// 25.51185, stored as 25.51.
		/// </summary>
		public static float CentimetersToPoints(float centimeters = 0) => (float)Math.Round(centimeters * 28.3465, 2);

		/// <summary>
		/// Resolves untitled content against rapportReleve, then fills the tables titled
		/// RelevesLibres and RelevesCompteurs with one row per reading of the matching kind.
		/// Returns the path of the generated PDF.
		/// </summary>
		public static String MergeToPDF(string templateFile, RapportReleveModel rapportReleve, List<string> hiddenProperties = null)
		{
			// A null report produces no file, and the caller receives an empty string instead of a
			// path.
			if (rapportReleve == null) return string.Empty;

			WordDocument document = null;

			// The template is read into memory from its bytes, so this overload does not write to
			// the template file.
			using (MemoryStream memory = new MemoryStream(Tools.File.ReadAllBytes(templateFile)))
			{
				// open template
				document = new WordDocument(memory, FormatType.Automatic);
			}


			// iterate through sections to find placeholders
			foreach (WSection section in document.Sections)
			{
				// search in section						
				IterateToParseField(section.ChildEntities, rapportReleve, hiddenProperties);
			}

			// Runs once all placeholders have been rewritten, so field results are refreshed
			// before the table pass and the conversion.
			document.UpdateDocumentFields();

			foreach (WSection section in document.Sections)
			{
				List<WTable> tablesToRemove = new List<WTable>();
				var relevesLibres = false;
				var relevesCompteurs = false;

				// Decides per section whether each kind of reading exists: readings without a
				// CompteurMesureId count as free readings, the others as counter readings. An
				// empty Releves list leaves both flags false, so both tables are removed.
				foreach (HistoriqueCompteurMesure rel in rapportReleve.Releves)
				{
					if (rel.CompteurMesureId == null) { relevesLibres = true; continue; }

					if (rel.CompteurMesureId != null)
					{
						relevesCompteurs = true; continue;
					}
				}


				// Counts every table of the section in order, skipped ones included, and is passed
				// to UpdateRow as the row number; the third table of a section gets 3.
				var tableIndex = 0;

				// Iterates over a snapshot list because a table with no matching readings is
				// removed from the section body inside this loop.
				foreach (WTable table in section.Tables.OfType<WTable>().ToList())
				{
					tableIndex++;

					// A table whose title is listed in hiddenProperties keeps its template row as
					// designed and receives no data.
					if (!string.IsNullOrEmpty(table.Title) && (hiddenProperties?.Contains(table.Title) ?? false)) continue;

					if (table.Title == "RelevesLibres")
					{
						if (relevesLibres)
						{
							// Row 0 is the header and row 1 the template row, whose fields are
							// prefixed with the table title; the template therefore needs at least
							// two rows.
							WTableRow refRow = table.Rows[1];

							foreach (HistoriqueCompteurMesure rel in rapportReleve.Releves)
							{
								if (rel.CompteurMesureId == null)
								{
									// Each free reading gets its own clone, appended after the
									// existing rows, whose fields are then resolved against that
									// reading.
									WTableRow row = refRow.Clone();
									table.Rows.Add(row);
									UpdateRow(row, table.Title, rel, tableIndex, hiddenProperties);
								}
							}

							// The template row is removed only after every clone has been added,
							// since each clone is copied from it.
							table.Rows.Remove(refRow);
						}
						else
						{
							// With no free readings the whole table is taken out of the section
							// body; the index steps back after the removal so the next entity is
							// not skipped.
							WTextBody textBody = section.Body;
							for (int l = 0; l < textBody.ChildEntities.Count; l++)
							{
								if (textBody.ChildEntities[l] is WTable)
								{
									if (textBody.ChildEntities[l] == table)
									{
										textBody.ChildEntities.RemoveAt(l);
										l--;
									}
								}
							}
						}

					}

					// Mirrors the free-reading branch for readings that reference a counter
					// measure.
					if (table.Title == "RelevesCompteurs")
					{
						if (relevesCompteurs)
						{
							WTableRow refRow = table.Rows[1];
							foreach (HistoriqueCompteurMesure rel in rapportReleve.Releves)
							{
								if (rel.CompteurMesureId != null)
								{
									WTableRow row = refRow.Clone();
									table.Rows.Add(row);
									UpdateRow(row, table.Title, rel, tableIndex, hiddenProperties);
								}
							}
							table.Rows.Remove(refRow);
						}
						else
						{
							WTextBody textBody = section.Body;
							for (int l = 0; l < textBody.ChildEntities.Count; l++)
							{
								if (textBody.ChildEntities[l] is WTable)
								{
									if (textBody.ChildEntities[l] == table)
									{
										textBody.ChildEntities.RemoveAt(l);
										l--;
									}
								}
							}
						}

					}
				}
			}

			// generate pdf
			string pdfFile = GeneratePDF(document);

			return pdfFile;
		}

		/// <summary>
		/// Places the establishment logo in the template and resolves untitled content against
		/// devis. The LignesDevis table is then filled from the sorted lines held by
		/// DevisFactory.Factory, not from the devis argument.
		/// </summary>
		public static String MergeToPDF(string templateFile, Devis devis, List<string> hiddenProperties = null)
		{
			// Skipped when the current user, the establishment or its logo is missing; the
			// template file is rewritten here before it is read below.
			if (Engine.CurrentUser?.Etablissement?.Logo != null)
			{
				AddImageToShape(templateFile, "Logo", new MemoryStream(Engine.CurrentUser.Etablissement.Logo), false);
			}
				
			WordDocument document = null;

			using (MemoryStream memory = new MemoryStream(Tools.File.ReadAllBytes(templateFile)))
			{
				// open template
				document = new WordDocument(memory, FormatType.Automatic);
			}


			// iterate through sections to find placeholders
			foreach (WSection section in document.Sections)
			{
				// search in section						
				IterateToParseField(section.ChildEntities, devis, hiddenProperties);
			}

			document.UpdateDocumentFields();

			foreach (WSection section in document.Sections)
			{
				List<WTable> tablesToRemove = new List<WTable>();

				int tableIndex = 0;


				// No table is removed inside this loop, so the live collection is iterated
				// directly; tableIndex still counts titled and untitled tables alike.
				foreach (WTable table in section.Tables)
				{
					// incrémentation du compteur
					tableIndex++;

					if (!string.IsNullOrEmpty(table.Title) && (hiddenProperties?.Contains(table.Title) ?? false)) continue;

					// LoadLignes runs before LignesDataSorted is read, so the rows reflect the
					// factory's current lines.
					if (table.Title == "LignesDevis")
					{
						// initialisation des données
						DevisFactory.Factory.LoadLignes();

						// recupération des lignes de devis à imprimer
						List<LigneDevis> lignes = DevisFactory.Factory.LignesDataSorted;

						if (lignes != null && lignes.Count > 0)
						{
							// récupération de la ligne servant de modèle à notre table
							WTableRow refRow = table.Rows[1];

							// boucler sur chaque ligne
							WCharacterFormat boldCHarFmt = new WCharacterFormat(document) { Bold = true };
							
							// Right after Rows.Add, Rows.LastItem is the clone itself, so the
							// formatting below applies to the row being filled.
							foreach (LigneDevis line in lignes)
							{
								// Si la ligne appartient à un ouvrage, continuer la boucle sans rien faire
								if ((line?.Mere?.TypeLigne?.Code ?? string.Empty) == CodeLibelles.TypeLigneDevis.CodeOuvrage) continue;

								// sinon créion d'une ligne en clonant la ligne de référence
								WTableRow row = refRow.Clone();

								// Lets ordinary rows grow with wrapped text; lot and info rows
								// below override this with an exact height.
								row.HeightType = TableRowHeightType.AtLeast;

								// ajout de la ligne à la table du document
								table.Rows.Add(row);

								if(line.TypeLigne?.Code == CodeLibelles.TypeLigneDevis.CodeLot)
								{
									// augmenter la taille de la ligne de type lot
									WTableRow newRow = (WTableRow) table.Rows.LastItem;
									// A lot row is fixed at 0.9 cm, that is 25.51 points, with
									// white inner vertical borders and left and right borders in
									// the Azur1 colour.
									newRow.Height = CentimetersToPoints(0.9f);
									newRow.HeightType = TableRowHeightType.Exactly;
									newRow.RowFormat.Borders.Vertical.Color = Color.White;
									newRow.RowFormat.Borders.Left.Color = Color.FromArgb(
										255, (int) ViewForms.Resources.Colors.Azur1.R, (int) ViewForms.Resources.Colors.Azur1.G, (int) ViewForms.Resources.Colors.Azur1.B);
									newRow.RowFormat.Borders.Right.Color = Color.FromArgb(
										255, (int) ViewForms.Resources.Colors.Azur1.R, (int) ViewForms.Resources.Colors.Azur1.G, (int) ViewForms.Resources.Colors.Azur1.B);

									// Bold is applied to every text range of the lot row; any
									// exception from this formatting is swallowed, so the row is
									// still merged and filled.
									try
									{
										foreach (WTableCell rowCell in newRow.Cells.OfType<WTableCell>())
										{
											foreach (WParagraph paragraph in rowCell.ChildEntities.OfType<WParagraph>())
											{
												foreach (IWTextRange wTextRange in paragraph.ChildEntities.OfType<IWTextRange>())
													wTextRange.ApplyCharacterFormat(boldCHarFmt);
											}
										}
									}
									catch
									{
// ignored
									}
										
									// Merges cells 0 and 1 of the lot row so its label spans both
									// columns.
									table.ApplyHorizontalMerge(table.Rows.IndexOf(table.Rows.LastItem), 0 , 1);
								}
									
								// A line whose parent is a lot is indented by 0.8 cm, that is
								// 22.68 points, in its first cell.
								if ((line?.Mere?.TypeLigne?.Code ?? string.Empty) == CodeLibelles.TypeLigneDevis.CodeLot)
								{
									WTableRow newRow = (WTableRow)table.Rows.LastItem;
									newRow.Cells[0].CellFormat.Paddings.Left = CentimetersToPoints(0.8f);
									row.HeightType = TableRowHeightType.AtLeast;
								}

								// An info line is fixed at 0.95 cm, that is 26.93 points, shaded
								// with GrisClair3 and merged across cells 0 to 4, so the template
								// row needs at least five cells.
								if (line.TypeLigne?.Code == CodeLibelles.TypeLigneDevis.CodeInfo)
								{
									WTableRow commRow = (WTableRow) table.Rows.LastItem;
									commRow.Height = CentimetersToPoints(0.95f);
									commRow.HeightType = TableRowHeightType.Exactly;
									commRow.RowFormat.BackColor = Color.FromArgb(255, (int) ViewForms.Resources.Colors.GrisClair3.R, (int) ViewForms.Resources.Colors.GrisClair3.G, (int) ViewForms.Resources.Colors.GrisClair3.B);
									table.ApplyHorizontalMerge(table.Rows.IndexOf(table.Rows.LastItem), 0 , 4);
								}
								// mettre à jour les informations de la ligne 
								UpdateRow(row, table.Title, line, tableIndex, hiddenProperties);
							}
								
							// suppression de la ligne de référence
							table.Rows.Remove(refRow);
						}
						else
						{
							// A table with no lines is queued here and emptied after the loop over
							// the section's tables.
							tablesToRemove.Add(table);
						}
					}

				}

				if (tablesToRemove.Count > 0)
				{
					foreach (var tablerow in tablesToRemove)
					{
						// Removes row 1, the template, then clears every remaining row, header
						// included, which leaves the table with no rows; row index 1 must still
						// exist at this point.
						tablerow.Rows.RemoveAt(1);
						tablerow.Rows.Clear();
					}
				}
			}

			// generate pdf
			string pdfFile = GeneratePDF(document);

			return pdfFile;
		}

		/// <summary>
		/// Uses the same logo step and first pass as the quote overload, then fills the tables
		/// titled Pointages, Materiels, Facturations, Releves, Taches and Complements from the
		/// factory singletons. A table title matches at most one branch.
		/// </summary>
		public static String MergeToPDF(string templateFile, Intervention intervention, List<string> hiddenProperties = null)
		{
			// As in the quote overload, the current user or establishment may be missing.
			if (Engine.CurrentUser?.Etablissement?.Logo != null)
			{
				AddImageToShape(templateFile, "Logo", new MemoryStream(Engine.CurrentUser.Etablissement.Logo),false);
			}

			WordDocument document = null;

			using (MemoryStream memory = new MemoryStream(Tools.File.ReadAllBytes(templateFile)))
			{
				// open template
				document = new WordDocument(memory, FormatType.Automatic);
			}


			// iterate through sections to find placeholders
			foreach (WSection section in document.Sections)
			{
				// search in section						
				IterateToParseField(section.ChildEntities, intervention, hiddenProperties);
			}

			document.UpdateDocumentFields();

			foreach (WSection section in document.Sections)
			{
				List <WTable> tablesToRemove = new List<WTable>();


				var tableIndex = 0;

				foreach (WTable table in section.Tables)
				{
					//incrémentation du compteur
					tableIndex++;
					if (!string.IsNullOrEmpty(table.Title) && (hiddenProperties?.Contains(table.Title) ?? false)) continue;

					if (table.Title == "Pointages")
					{
						InterventionFactory.Factory.LoadPointages();

						// Only realised time entries are printed, each wrapped in a PointageModel
						// so that its fields resolve against that model.
						LigneDepense[] pointagesRealises = InterventionFactory.Factory.PointagesData.FindAll(x => x.Realise).ToArray();
								
						if (pointagesRealises.Length > 0)
						{
							WTableRow refRow = table.Rows[1];
									
							foreach (LigneDepense pointage in pointagesRealises)
							{
								WTableRow row = refRow.Clone();
								table.Rows.Add(row);
								UpdateRow(row, table.Title, new PointageModel(pointage), tableIndex,hiddenProperties);
							}

							table.Rows.Remove(refRow);
						}
						else
						{
							tablesToRemove.Add(table);
						}
						continue;
					}

					if (table.Title == "Materiels")
					{
						InterventionFactory.Factory.LoadRessources();

						// The emptiness test reads RessourcesData, but the rows come from
						// MaterielsConsommesItems; when that sequence is empty, only the template
						// row is removed.
						if (InterventionFactory.Factory.RessourcesData != null && InterventionFactory.Factory.RessourcesData.Count > 0)
						{
							WTableRow refRow = table.Rows[1];

							foreach (ModelItem ressource in InterventionFactory.Factory.MaterielsConsommesItems())
							{
								WTableRow row = refRow.Clone();
								table.Rows.Add(row);
								UpdateRow(row, table.Title, ressource, tableIndex, hiddenProperties);
							}

							table.Rows.Remove(refRow);
						}
						else
						{
							tablesToRemove.Add(table);
						}
						continue;
					}

					if (table.Title == "Facturations")
					{
						FacturationFactory.Factory.LoadFacturation();

						var facturationData = new List<ModelItem>();
						foreach (dao.PropositionPreparation fact in FacturationFactory.Factory.FacturationData)
						{
							// Each billing proposal becomes a ModelItem: Id holds the article
							// code, Title the label, and Description the quantity with two
							// decimals followed by the unit label.
							facturationData.Add(new ModelItem
							{
								Tag = fact.GetUniqueId(),
								ShapeType = fact.ShapeType,
								Title = fact.Libelle,
								Persistent = fact,
								Id = fact.Article?.Code,

								Description = EvrenixUtils.DecimalTostring(fact.QuantiteAchatVente, 2, true) + " " + fact.UniteAchatVente?.Libelle
							});
						}

						if (facturationData.Any())
						{
							WTableRow refRow = table.Rows[1];

							foreach (ModelItem ressource in facturationData)
							{
								WTableRow row = refRow.Clone();
								table.Rows.Add(row);
								UpdateRow(row, table.Title, ressource,tableIndex, hiddenProperties);
							}

							table.Rows.Remove(refRow);
						}
						else
						{
							tablesToRemove.Add(table);
						}
						continue;
					}

					if (table.Title == "Releves")
					{
						InterventionFactory.Factory.LoadReleves();

						var releveData = InterventionFactory.Factory.ReleveItems();
						if (releveData.Count > 0)
						{
							WTableRow refRow = table.Rows[1];

							foreach (ModelItem releve in releveData)
							{
								// A reading not yet taken has its SubTitle cleared, so any field
								// bound to SubTitle prints empty text.
								if (releve.Persistent is HistoriqueCompteurMesure && !((HistoriqueCompteurMesure)releve.Persistent).ReleveFait) releve.SubTitle = string.Empty;
								 
								WTableRow row = refRow.Clone();
								table.Rows.Add(row);

								UpdateRow(row, table.Title, releve, tableIndex, hiddenProperties);
							}

							table.Rows.Remove(refRow);
						}
						else
						{
							tablesToRemove.Add(table);
						}
						continue;
					}

					if (table.Title == "Taches")
					{
						InterventionFactory.Factory.LoadTaches("");

						var tacheData = InterventionFactory.Factory.TacheItems().ToArray();
						if (tacheData.Length > 0)
						{
							WTableRow refRow = table.Rows[1];

							foreach (ModelItem tache in tacheData)
							{
								// Tasks whose State is 0 get no row; if every task is skipped, the
								// table keeps only its header once the template row is removed.
								if (tache.State == 0) continue;

								WTableRow row = refRow.Clone();
								table.Rows.Add(row);

								UpdateRow(row, table.Title, tache, tableIndex, hiddenProperties);
							}
							
							table.Rows.Remove(refRow);
						}
						else
						{
							tablesToRemove.Add(table);
						}
						continue;
					}

					if (table.Title == "Complements")
					{
						InterventionFactory.Factory.LoadComplements(null, null, null);
						InterventionFactory.Factory.LoadProprietes();

						// Properties are sorted by category label first, so the category order,
						// their own order and their label only break ties within one category
						// label.
						RelPropriete[] complements = InterventionFactory.Factory.ComplementsData.OrderBy(r => r.Propriete?.CategoriePropriete?.Libelle ?? "")
							.ThenBy(r => r.Propriete?.CategoriePropriete?.NumeroOrdre ?? 0)
							.ThenBy(r => r.NumeroOrdre)
							.ThenBy(r => r.Propriete?.Libelle)
							.ToArray();

						// GroupBy keeps the order in which category labels first appear, so the
						// groups follow the sort above; properties without a category fall under
						// the empty key.
						IEnumerable<IGrouping<string, RelPropriete>> grouped = complements.GroupBy(a => a.Propriete?.CategoriePropriete?.Libelle ?? "");
						List<ModelItem> complementsItems = new List<ModelItem>();

						foreach (var categories in grouped)
						{
							// Each group is preceded by a header item that carries only the
							// category label in Id, followed by one item per property with
							// Persistent set.
							complementsItems.Add(new ModelItem { Id = categories.Key});
							complementsItems.AddRange(categories.Select(x => new ModelItem(x) { Persistent = x }));
						}

						if (complementsItems.Count > 0)
						{
							WTableRow refRow = table.Rows[1];

							foreach (ModelItem complement in complementsItems)
							{
								// Skips header items whose category label is empty, so properties
								// without a category are printed with no header row.
								if (complement?.Persistent == null && string.IsNullOrEmpty(complement.Id)) continue;

								WTableRow row = refRow.Clone();
								row.HeightType = TableRowHeightType.AtLeast;
								table.Rows.Add(row);

								// si categories
								if (complement.Persistent == null)
								{
									WTableRow newRow = (WTableRow) table.Rows.LastItem;
									// A category header is fixed at 28.35 points, about 1 cm,
									// shaded light grey and merged from the first cell to the last
									// cell of the row.
									newRow.Height = 28.35f;
									newRow.HeightType = TableRowHeightType.Exactly;
									newRow.RowFormat.BackColor = Color.LightGray;
									table.ApplyHorizontalMerge(table.Rows.IndexOf(table.Rows.LastItem), 0, row.Cells.Count - 1);
									
									UpdateRow(row, table.Title, complement, tableIndex, hiddenProperties);
									continue;
								}

								RelPropriete rel = (RelPropriete)complement.Persistent;
								// Takes the last loaded value whose DescriptionId matches the
								// property; when there is none, the value text stays empty.
								ProprieteValeur prVal = (ProprieteValeur) InterventionFactory.Factory.ProprietesData.FindLast(p => ((ProprieteValeur) p).DescriptionId == rel.ProprieteId);

								string value = string.Empty;
								// For properties of the identifier type the value's Libelle is
								// printed, otherwise its ValeurInfos text.
								if(prVal != null) { value = prVal.Description?.TypePropriete != null && prVal.Description.TypePropriete.Code == data.Referentiel.CodeLibelles.TypePropriete.CodeId ? prVal.Libelle : prVal.ValeurInfos(); }
										
								// A fresh ModelItem carries the property id, label and value as
								// Id, Title and SubTitle for the row's fields.
								ModelItem item = new ModelItem { 
									Id = rel.ProprieteId,
									Title = rel.Propriete?.Libelle ?? string.Empty,										
									SubTitle = value
								};

								UpdateRow(row, table.Title, item, tableIndex, hiddenProperties);


							}

							table.Rows.Remove(refRow);
						}
						else
						{
							tablesToRemove.Add(table);
						}
					}
				}

				// Empty tables lose their template row and then every remaining row, as in the
				// quote overload.
				if (tablesToRemove.Count > 0)
				{
					foreach (var tableToRemove in tablesToRemove)
					{
						tableToRemove.Rows.RemoveAt(1);
						tableToRemove.Rows.Clear();
					}
				}
			}

			// generate pdf
			string pdfFile = GeneratePDF(document);

			return pdfFile;
		}

		#region AddImageToShape

		/// <summary>
		/// Rewrites the template file on disk with the picture in place of what the shape held, so
		/// later opens of the same file see the logo once.
		/// </summary>
		public static void AddImageToShape(string wordFile, string mapping, System.IO.Stream fileImage, bool isShapeVisible = true)
		{
			WordDocument document = null;

			using (MemoryStream memory = new MemoryStream(Tools.File.ReadAllBytes(wordFile)))
			{
				// open template
				document = new WordDocument(memory, FormatType.Word2013);
			}


			foreach (var section in document.Sections)
			{
				// Only the first section holding a shape whose alternative text or title equals
				// mapping is changed; the loop stops after it.
				Shape shape = FindShape(section.ChildEntities, mapping);
				if (shape != null)
				{
					WPicture picture = new WPicture(document);

					//Appending pictures to body							
					picture.LoadImage(fileImage);

					// The shape's previous content is cleared, then the picture is appended in a
					// new paragraph from the loaded image bytes.
					shape.TextBody.ChildEntities.Clear();
					picture = (WPicture)shape.TextBody.AddParagraph().AppendPicture(picture.ImageBytes);
					// The scale factor is the larger of the two picture-to-shape ratios. A 300 by
					// 150 picture in a 100 by 100 shape gives ratios 1.5 and 3, so a factor of 3,
					// and both scale values are divided by 3.36.
					float heightScale = picture.Height / shape.Height;
					float widthScale = picture.Width / shape.Width;

					float scaleFactor = heightScale >= widthScale ? heightScale : widthScale;

					// A picture with a factor below 1 keeps its size; a larger one is shrunk, and
					// the extra 1.12 keeps it about 11 percent below an exact fit.
					if (scaleFactor >= 1)
					{
						picture.HeightScale /= scaleFactor * 1.12f;
						picture.WidthScale /= scaleFactor * 1.12f;
					}

					// With isShapeVisible false the outline becomes transparent and the picture is
					// left-aligned; otherwise the picture is right-aligned.
					if (!isShapeVisible)
					{
						shape.LineFormat.Color = Color.Transparent;
						((WParagraph)shape.TextBody.ChildEntities.LastItem).ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
					} else
					{
						((WParagraph)shape.TextBody.ChildEntities.LastItem).ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Right;
					}

					


					break;
				}
			}

			// The document is saved back over the same file even when no shape matched.
			using (MemoryStream AssignedImages = new MemoryStream())
			{
				document.Save(AssignedImages, FormatType.Automatic);

				Tools.File.WriteAllBytes(wordFile, AssignedImages.ToArray());
			}
		}

		#endregion



		/// <summary>
		/// Génére un fichier PDF à partir d'une instance de document.
		/// </summary>
		/// <param name="document">Le document.</param>
		/// <returns>Le fichier généré.</returns>
		private static String GeneratePDF(WordDocument document)
		{
			// The name comes from the current time to the second, so a call at 14:05:09 ends in
			// _140509.pdf; two calls within the same second share a path.
			string outputFile = Tools.GetValideFileName(DateTime.Now.ToString("yyyyMMdd_HHmmss"));

			// construction du nom du fichier pdf
			string path = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "_" + outputFile + ".pdf");

			//Converting Word to PDF			
			using (DocIORenderer docIORenderer = new DocIORenderer())
			{
				// The PDF is saved to memory and closed before its bytes are written to disk.
				PdfDocument pdfDoc = docIORenderer.ConvertToPDF(document);
				MemoryStream memory = new MemoryStream();
				pdfDoc.Save(memory);					
				pdfDoc.Close();

				// enregistrement du pdf
				Tools.File.WriteAllBytes(path, memory.ToArray());
			}
			// The merged Word document is also saved under the file name .docx in the update
			// directory, overwriting the previous copy. The document is closed afterwards and
			// cannot be used after this call.
			string pathSrcword = Tools.Path.Combine(AppManagerAccess.Manager.UpdateDirectory, ".docx");
			
			using (MemoryStream AssignedImages = new MemoryStream())
			{
				document.Save(AssignedImages, FormatType.Word2013);
				document.Close();
				Tools.File.WriteAllBytes(pathSrcword, AssignedImages.ToArray());
			}

			return path;
		}

		/// <summary>
		/// Searches depth first through paragraphs, text bodies, sections, tables, rows, cells and
		/// header or footer bodies. Returns the first shape whose AlternativeText or Title equals
		/// mapping, or null when none matches.
		/// </summary>
		private static Shape FindShape(EntityCollection entites, string mapping)
		{
			int i = 0;

			while (i < entites.Count)
			{
				EntityCollection ec = null;
				IEntity ie = entites[i];

				switch (ie.EntityType)
				{
					case EntityType.Paragraph:
						ec = ((WParagraph)ie).ChildEntities;
						break;
					case EntityType.TextBody:
						ec = ((WTextBody)ie).ChildEntities;
						break;
					case EntityType.Section:
						ec = ((WSection)ie).ChildEntities;
						break;
					case EntityType.Table:
						WTable table = (WTable)ie;
						ec = table.ChildEntities;
						break;
					case EntityType.HeaderFooter:
						ec = ((WTextBody)ie).ChildEntities;
						break;
					case EntityType.TableRow:
						ec = ((WTableRow)ie).ChildEntities;
						break;
					case EntityType.TableCell:
						ec = ((WTableCell)ie).ChildEntities;
						break;
					case EntityType.Shape:
					case EntityType.AutoShape:
					case EntityType.GroupShape:
					case EntityType.ChildShape:
					case EntityType.ChildGroupShape:
						// Shapes are compared but not descended into, so a shape inside another
						// shape's text is not reached.
						Shape shape = ie as Shape;
						if(shape.AlternativeText == mapping || shape.Title == mapping)
						{
							return shape;
						}
						break;
					default:
						break;
				}

				if (ec != null)
				{
					Shape shape = FindShape(ec, mapping);
					if (shape != null)
					{
						return shape;

					}
				}

				i++;

			}
			return null;
		}

		/// <summary>
		/// In the first pass, each field reached through paragraphs, text bodies, sections and
		/// header or footer bodies is resolved against o with no collection; tables go through
		/// IterateTableToParseField.
		/// </summary>
		private static void IterateToParseField(EntityCollection entites, object o, List<string> hiddenProperties = null)
		{
			int i = 0;

			while (i < entites.Count)
			{
				EntityCollection ec = null;
				IEntity ie = entites[i];

				switch (ie.EntityType)
				{
					case EntityType.Field:
						ParseField(o, ie as WField, "", 0, hiddenProperties);
						break;
					case EntityType.Paragraph:
						ec = ((WParagraph)ie).ChildEntities;
						break;
					case EntityType.TextBody:
						ec = ((WTextBody)ie).ChildEntities;
						break;
					case EntityType.Section:
						ec = ((WSection)ie).ChildEntities;
						break;
					case EntityType.Table:
						IterateTableToParseField((WTable) ie, o, hiddenProperties);
						break;
					case EntityType.HeaderFooter:
						ec = ((WTextBody)ie).ChildEntities;
						break;
				}

				if (ec != null)
				{
					IterateToParseField(ec, o, hiddenProperties);
				}

				i++;
			}
		}

		private static void IterateTableToParseField(WTable table, object o,  List<string> hiddenProperties = null)
		{
			// Titled tables are skipped because UpdateRow fills their fields per item after
			// cloning; only untitled tables are resolved against the root object.
			if (!string.IsNullOrEmpty(table.Title)) return;

			foreach (WTableRow row in table.Rows)
			{
				foreach (WTableCell cell in row.Cells)
				{
					IterateToParseField(cell.ChildEntities, o, hiddenProperties);
				}
			}
		}

		/// <summary>
		/// Crée un champ à partir d'instance de document et des entitiés
		/// retournées par le traitement de la chaine de caractères.
		/// </summary>		
		private static void ParseField(object o, WField field, string collection = "", int number = 0, List<string> hiddenProperties = null)
		{
			// Takes the placeholder from a merge field's value or an unknown field's code,
			// resolves it and writes the result as the field text.
			string stringValue = "";

			// Page number and table of contents fields are left unchanged.
			if (field.FieldType == FieldType.FieldPage || field.FieldType == FieldType.FieldTOC) return;

			if (field.FieldType == FieldType.FieldMergeField)
			{
				stringValue = field.FieldValue;
			}
			else if (field.FieldType == FieldType.FieldUnknown)
			{
				stringValue = field.FieldCode?.Trim() ?? "";
			}

			// suppression des pourecntages pour la méthode parseText
			stringValue = stringValue.Trim('%');


			// Trim('%') above has already removed every % at both ends, so %%Libelle%% arrives as
			// Libelle. With collection Pointages, Pointages.Libelle then loses the title and the
			// dot and becomes Libelle, resolved against the row's item.
			if (!string.IsNullOrEmpty(collection))
			{
				stringValue = stringValue.Replace(collection, "").Trim('.');
			}

			// The field is retyped as a hyperlink field before its text is set.
			field.FieldType = FieldType.FieldHyperlink;

			if (!string.IsNullOrEmpty(collection))
			{
				// Rewrites the field code, appending # and the table index to any remaining
				// occurrence of the collection name.
				field.FieldCode = stringValue.Replace(collection, collection + "#" + number);
			}

			field.Text = ParseText(stringValue, o, hiddenProperties);
		}

		/// <summary>
		/// If the text still contains %%...%% tokens, each token is resolved on its own and
		/// replaced in place, keeping the surrounding text. Otherwise the whole string is treated
		/// as one path.
		/// </summary>
		private static string ParseText(string stringToComplete, object objetBo, List<string> hiddenProperties = null)
		{
			Regex regex = new Regex("(%%[\\&\\?\\=\\>\\#\\(\\)a-z/./_/ /\"/:/,/-/'/\\[/\\]\\-\\\\A-Z0-9${}]+%%)");
			Regex regex2 = new Regex(@"(##[\.\, \>\(\)a-zA-Z0-09]*##)");

			MatchCollection matches = regex.Matches(stringToComplete);

			if (matches.Count > 0)
			{
				// parcours des resultats de la correspondance
				foreach (Match item in matches)
				{
					string valeur = item.Value;

					// Tokens starting with %%IMAGE stay in the text unchanged.
					if (valeur.StartsWith("%%IMAGE") && valeur.EndsWith("%%"))
						continue;

					// Dots inside ##...## segments become '>', so Correspondance's split on '.'
					// keeps a call such as ##Util.Format(x)## as one segment, ##Util>Format(x)##.
					valeur = regex2.Replace(valeur, matchMethod => matchMethod.Value.Replace(".", ">"));

					string valeurP = Correspondance(valeur, objetBo);
					stringToComplete = stringToComplete.Replace(item.Value, valeurP);

				}
			}
			else
			{
				// Without tokens the resolved value replaces the whole string, and an empty input
				// stays empty.
				string valeurP = Correspondance(stringToComplete, objetBo, hiddenProperties);

				// replace
				if (!string.IsNullOrEmpty(stringToComplete)) stringToComplete = stringToComplete.Replace(stringToComplete, valeurP);
			}

			return stringToComplete;
		}

		/// <summary>
		/// Resolves one path segment to an object: ##[class&gt;]method(args)## calls a method,
		/// Name[key] reads an entry of a collection property, and anything else reads a property.
		/// Failures are logged and give null.
		/// </summary>
		private static object ObjetReflexion(object objetBo, string valeur)
		{
			object o = null;
			object result = null;
			try
			{
				// methode
				if (valeur.StartsWith("##") && valeur.EndsWith("##"))
				{
					valeur = valeur.Replace("##", "");

					// methode avec arguments
					if (valeur.Contains("(") && valeur.EndsWith(")"))
					{
						// constructeur de methode
						string nomMethode = valeur.Substring(0, valeur.IndexOf("(")).Trim();
						// The argument text starts after the first '(' and runs to just before the
						// final ')'. For Foo(a,b) the start is 4 and the length is 8-3-2, that is
						// 3, giving a,b. Foo() gives one empty argument, so it matches
						// one-parameter methods.
						string[] arguments = valeur.Substring(valeur.IndexOf("(") + 1, valeur.Length - valeur.LastIndexOf("(") - 2).Split(',');
						// The names before the method, joined with dots, form the class: empty
						// means DocIOTools, self means the current object's type, and anything
						// else goes to Type.GetType.
						string[] methodChain = nomMethode.Split(new char[] { '>', '.' });
						string classObject = string.Join(".", methodChain.Take(methodChain.Length - 1));
						nomMethode = methodChain.Last();
						
							MethodInfo[] dType;
							// recuperation des methodes de l'object
							if (classObject == string.Empty)
							{
								dType = typeof(DocIOTools).GetMethods();
							}
							else if (classObject == "self")
							{
								dType = objetBo.GetType().GetMethods();
							}
							else
								dType = Type.GetType(classObject).GetMethods();

							// The first public method with this name, ignoring case, and as many
							// parameters as arguments is invoked. Overloads with another count are
							// passed over, and if none fits the result is null.
							foreach (var item in dType)
							{					
								// trouver la meth1ode demandée
								if (item.Name.Equals(nomMethode, StringComparison.InvariantCultureIgnoreCase))
								{
									// si on trouve la methode on recupere les attributs passés

									List<object> arg = new List<object>();
									int i = 0;
									List<ParameterInfo> paramMethod = System.Linq.Enumerable.ToList(item.GetParameters());
									bool param = paramMethod.Count == arguments.Length;

									if (param)
									{
										// attribution des valeurs aux attributs de la methode
										foreach (ParameterInfo prm in paramMethod)
										{
											//attribut forcé de type string
											bool isStringFixed = false;
											bool trouve = false;

											// recupération de valeur à transmettre
											string s = arguments[i].Trim();

											// si la valeur s'encarde de "" alors c'est forcé en string
											if (s.StartsWith("\"") && s.EndsWith("\"")) { s = s.Substring(1, s.Length - 2); isStringFixed = true; }

											if (prm.ParameterType == typeof(string))
											{
												// The three attribute lookups receive the id of the
												// intervention, of its request or of its asset, then
												// a slash and the code. A null id adds nothing here,
												// so the argument falls to the path lookup below.
												if (nomMethode == "GetAttributIntervention"		// attribut sur intervention
													&& (objetBo is Intervention || objetBo is RapportReleveModel))
												{
													var idInter = objetBo is Intervention intrv ? intrv.Id : ((RapportReleveModel)objetBo).Intervention?.Id;
													string objectValue = idInter + "/" + s;
													if (idInter != null)
													{
														arg.Add(objectValue);
														trouve = true;
													}
												}
												else if (nomMethode == "GetAttributDemandeIntervention"		// attribut sur demande d'intervention
													&& (objetBo is Intervention || objetBo is RapportReleveModel))
												{
													var diId = objetBo is Intervention intrv ? intrv.DIId : ((RapportReleveModel)objetBo).Intervention?.DIId;
													string objectValue = diId + "/" + s;
													if (diId != null)
													{
														arg.Add(objectValue);
														trouve = true;
													}
												}
												else if (nomMethode == "GetAttributElementParc"		// attribut sur element de parc
													&& (objetBo is Intervention || objetBo is RapportReleveModel))
												{
													var idParcId = objetBo is Intervention intrv ? intrv.ParcId : ((RapportReleveModel)objetBo).Intervention?.ParcId;
													string objectValue = idParcId + "/" + s;
													if (idParcId != null)
													{
														arg.Add(objectValue);
														trouve = true;
													}
												}
												else
												{
													// A quoted argument is passed literally; an unquoted
													// one is resolved as a path against the current
													// object.
													if (isStringFixed)
													{
														arg.Add(s);
														trouve = true;
													}
													else
													{
														// Cas du tableau des compléments d'intervention dont les propriétés doivent être concaténées avec le nom des colonnes dans la méthode ToString
														string xx = Correspondance(s, objetBo);// complements par intervention
														if (xx != null) { 
															arg.Add(xx);
															trouve = true;
														}
													}
												}
											}
											else if (prm.ParameterType == typeof(char))
											{
												// si la valeur a été forcée jusqu'ici en string , la variable passe en char
												if (s.StartsWith("'") && s.EndsWith("'")) { s = s.Substring(1, s.Length - 2); }
												// A char argument may be wrapped in single quotes;
												// text longer than one character fails to parse.
												if (char.TryParse(s, out char tempval)) { arg.Add(tempval); trouve = true; }
											}
											else if (prm.ParameterType == typeof(bool))
											{
												// A bool argument accepts 1, 0 or true/false text;
												// anything else becomes false.
												if (s == "1") { arg.Add(true); trouve = true; }
												else if (s == "0") { arg.Add(false); trouve = true; }
												else
												{
													if (bool.TryParse(s, out var tempval)) { arg.Add(tempval); trouve = true; }
													else
													{
														arg.Add(false);
														trouve = true;
													}
												}
											}
											else if (prm.ParameterType == typeof(decimal))
											{
												// Decimal, int and DateTime arguments are parsed
												// with the current culture; a failed parse leaves
												// the argument to the fallback below.
												if (decimal.TryParse(s, out var tempval)) { arg.Add(tempval); trouve = true; }
											}
											else if (prm.ParameterType == typeof(int))
											{
												if (int.TryParse(s, out var tempval)) { arg.Add(tempval); trouve = true; }
											}
											else if (prm.ParameterType == typeof(DateTime))
											{
												if (DateTime.TryParse(s, out var tempval)) { arg.Add(tempval); trouve = true; }
											}
											else if (prm.ParameterType == typeof(Dictionary<string, object>))
											{
												// le format est le suivant : 
												// {key1:value1&key2:value2 ...}
												Dictionary<string, object> dicValues = new Dictionary<string, object>();

												// A dictionary argument is URL-decoded, split on
												// '&', and each pair is split on '=' or ':'. For
												// k1=x&k2={Libelle}, k1 maps to x and k2 to the
												// current object's Libelle. Pairs without a
												// separator are skipped.
												string[] couples = HttpUtility.UrlDecode(s).Split('&');

												foreach (var couple in couples)
												{
													try
													{

													string value = couple.Split(new char[] { '=', ':' })[1];

													// recherche de valeur dynamique s'il y en a
													if (value.StartsWith("{") && value.EndsWith("}"))
													{
														value = ValeurReflexion(objetBo, value.Replace("{", "").Replace("}", ""));
													}
													dicValues[couple.Split(new char[] { '=', ':' })[0]] = value;
													}
													catch
													{
													}
												}
												arg.Add(dicValues);
												trouve = true;
											}
											i++;
											// Arguments not converted above are resolved as
											// objects: a>b>c is followed member by member from the
											// current object. An empty argument passes the current
											// object itself, so ##GetlibellePersonne()## on a
											// Personne passes that Personne.
											if (!trouve)
											{
												if (!string.IsNullOrEmpty(s))
												{
													if (s.Contains(">"))
													{
														string[] sdds = s.Split('>');
														object oc = objetBo;

														for (int j = 0; j < sdds.Length; j++)
														{
															oc = ObjetReflexion(oc, sdds[j]);
														}
														arg.Add(oc);
													}
													else
														arg.Add(ObjetReflexion(objetBo, s));
												}
												else { arg.Add(objetBo); }
											}
										}


										// Methods found on DocIOTools or a named class are invoked
										// with no target; self methods are invoked on the current
										// object.
										if (classObject == string.Empty)
										{
											return item.Invoke(null, arg.ToArray());
										}
										else if (classObject == "self")
										{
											return item.Invoke(objetBo, arg.ToArray());
										}
										else
											return item.Invoke(null, arg.ToArray());

									}
								}
							}		

					}
				}
				else
				{
					// plusieurs object "[" pour integer "#" pour key 
					if (valeur.Contains("["))
					{
						// A Hashtable is read by key and an IList by integer index; another
						// enumerable is stepped through that many items. An index past the end of
						// an enumerable returns null.
						int index = valeur.IndexOf("[");
						string key = valeur.Substring(0, index);
						string cle = valeur.Substring(index + 1, valeur.IndexOf("]") - index - 1);
						object retour2 = objetBo.GetType().GetProperty(key).GetValue(objetBo, null);
						if (retour2 is Hashtable)
						{
							return ((Hashtable)retour2)[cle];
						}
						else if (retour2 is IList)
						{
							return ((IList)retour2)[Convert.ToInt32(cle)];
						}
						else if (retour2 is IEnumerable)
						{
							int numero = Convert.ToInt32(cle);
							IEnumerator en = ((IEnumerable)retour2).GetEnumerator();
							while (en.MoveNext())
							{
								if (numero == 0)
								{
									return en.Current;
								}
								numero--;
							}
						}
					}
					else
					{

						try
						{
							// Reads the property by name, public or not; a missing property
							// throws.
							o = objetBo.GetType().InvokeMember(valeur, BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, objetBo, null);

							result = o;
						}
						catch
						{
							// For a type with no Persistent property, that name returns the object
							// itself, so paths starting with Persistent also work on plain domain
							// objects.
							if (valeur == "Persistent") return objetBo;

							throw;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are logged with the segment and swallowed, so the caller sees null.
				if(!string.IsNullOrEmpty(valeur)) Diagnostic.Log(Diagnostic.ELevelLog.Error, "ObjetReflexion", "La valeur: " + valeur + " n'a pas pu être récupérée " + ex.Message, ex, true);
			}


			return result;
		}

		/// <summary>
		/// Récupère la valeur d'un attribut. 
		/// </summary>
		/// <param name="domainObject"> l'objet auquel  appartient l'attribut </param>
		/// <param name="id"> l'identifiant de l'objet auquel l'attribut est rattaché </param>
		/// <param name="codeAttribut"> le code de l'attribut cherché </param>
		public static ProprieteValeur GetAttribut(string domainObject, string id, string codeAttribut)
		{

			ProprieteValeur objetTrouve = data.DataManager.Offline.GetObject<ProprieteValeur>(engine.Filtres.GetAttributValue(domainObject, id, codeAttribut));
			if (objetTrouve != null) { return objetTrouve; }
			else
				return null;

		}



		/// <summary>
		/// Récupère la valeur d'un attribut d'une intervention. 
		/// </summary>
		/// <param name="complexString"> l'identifiant de l'intervention et le code de l'attribut, séparés par "/" </param>
		public static ProprieteValeur GetAttributIntervention(string complexString)
		{
			// Expects id/code as built by ObjetReflexion; text with no slash makes criteres[1]
			// throw.
			string[] criteres = complexString.Split('/');
			string id = criteres[0];
			string codeAttribut = criteres[1];


			ProprieteValeur objetTrouve = data.DataManager.Offline.GetObject<ProprieteValeur>(engine.Filtres.GetAttributValue("Intervention", id, codeAttribut));
			if (objetTrouve != null) { return objetTrouve; }
			return null;

		}

		/// <summary>
		/// Récupère la valeur d'un attribut d'une demande d'intervention. 
		/// </summary>
		/// <param name="complexString"> l'identifiant de la demande et le code de l'attribut, séparés par "/" </param>
		public static ProprieteValeur GetAttributDemandeIntervention(string complexString)
		{
			string[] criteres = complexString.Split('/');
			string id = criteres[0];
			string codeAttribut = criteres[1];

			ProprieteValeur objetTrouve = data.DataManager.Offline.GetObject<ProprieteValeur>(Filtres.GetAttributValue("DemandeIntervention", id, codeAttribut));
			if (objetTrouve != null) { return objetTrouve; }
			return null;
		}


		/// <summary>
		/// Récupère la valeur d'un attribut d'un élément de parc. 
		/// </summary>
		/// <param name="complexString"> l'identifiant de l'élément de parc et le code de l'attribut, séparés par "/" </param>
		public static ProprieteValeur GetAttributElementParc(string complexString)
		{
			string[] criteres = complexString.Split('/');
			string id = criteres[0];
			string codeAttribut = criteres[1];

			ProprieteValeur objetTrouve = data.DataManager.Offline.GetObject<ProprieteValeur>(engine.Filtres.GetAttributValue("ElementParc", id, codeAttribut));
			if (objetTrouve != null) { return objetTrouve; }
			return null;
		}

		public static string GetLibelleCodeLibelle(CodeLibelle codeLibelle)
		{
			return codeLibelle?.Libelle ?? string.Empty;
		}

		public static string GetlibellePersonne(Personne personne)
		{
			// Null gives empty text; a person who is not a service team gives the full name, and a
			// service team gives its preferred service label.
			if (personne == null || !personne.ServiceEquipe) return personne?.NomComplet ?? string.Empty;

			return GetLibelleCodeLibelle(personne.ServiceEquipePreferentiel);
		}

		/// <summary>
		/// Recurses up to the root asset and joins trimmed labels with backslashes: a root Site A
		/// with a child Bat 1 gives Site A\Bat 1.
		/// </summary>
		public static string CalculLibelleAscendants(ElementParc parc)
		{
			if (parc.Pere != null)
				return CalculLibelleAscendants(parc.Pere) + "\\" + parc.Libelle.Trim();
			else
				return parc.Libelle.Trim();
		}

		/// <summary>
		/// Turns an object returned by a ## call into text: known domain types give their label or
		/// name, dates, decimals and booleans follow the pattern rules below, and anything else
		/// uses ToString.
		/// </summary>
		private static string FormaterValeurReflexion(object objet, string pattern)
		{
			CodeLibelle codeLibelle = objet as CodeLibelle;
			Statut statut = objet as Statut;
			ProprieteDesc proprieteDescription = objet as ProprieteDesc;
			ProprieteValeur proprieteValeur = objet as ProprieteValeur;
			Personne personne = objet as Personne;
			ElementParc parc = objet as ElementParc;
			Etablissement site = objet as Etablissement;

			if (codeLibelle != null) return GetLibelleCodeLibelle(codeLibelle);

			if (statut != null) return statut?.Libelle ?? string.Empty;

			if (proprieteDescription != null) return proprieteDescription?.Libelle ?? string.Empty;

			if (proprieteValeur != null) return proprieteValeur?.ValeurInfos() ?? string.Empty;

			if (personne != null) return GetlibellePersonne(personne);

			if (parc != null) return parc?.Libelle ?? string.Empty;

			if (site != null) return site?.Nom ?? string.Empty;
			// The minimum date prints as empty text; without a pattern the short date form of the
			// current culture is used.
			if (objet is DateTime dateTime)
			{
				if (dateTime == DateTime.MinValue) return string.Empty;

				return string.IsNullOrEmpty(pattern) ? dateTime.ToShortDateString() : dateTime.ToString(pattern);
			}

			// A decimal is formatted here only when a pattern is given; otherwise it reaches
			// ToString at the end.
			if (objet is decimal decValue && !string.IsNullOrEmpty(pattern)) return decValue.ToString(pattern);

			if (objet is bool flag)
			{
				// The pattern X prints X for true and nothing for false; a pattern such as A:B
				// prints A for true and B for false; otherwise a localized yes or no.
				if (!string.IsNullOrEmpty(pattern) && pattern == "X") return flag ? pattern : "";

				if (!string.IsNullOrEmpty(pattern) && pattern.Contains(':'))
				{
					var s = pattern.Split(':');
					return flag ? s[0] : s[1];
				}

				return flag ? Trad.oui.UpperFirstChar() : Trad.non.UpperFirstChar();
			}

			return objet.ToString();		
		}

		/// <summary>
		/// Every segment but the last goes through ObjetReflexion, and the last through
		/// ValeurReflexion, which returns the text. A quoted suffix is cut off before the split and
		/// added back to the last segment, so Intervention.Debut"dd.MM" keeps "dd.MM" attached to
		/// Debut.
		/// </summary>
		private static String Correspondance(string valeur, object objetBo, List<string> hiddenProperties = null)
		{
			string result = "";
			string suffixeAttribut = "";

			valeur = valeur.Replace("%%", "");
			int startCh = valeur.IndexOf('"');
			if (valeur.Contains("\"") && !valeur.StartsWith("##"))
			{
				suffixeAttribut = valeur.Substring(valeur.IndexOf("\""));
				valeur = valeur.Substring(0, valeur.IndexOf("\""));
			}
			string[] chaine = valeur.Split('.');
			// A call followed by a path, such as ##Foo(x)##.Libelle, keeps everything up to the
			// last # as its first segment, followed by the pieces after the first dot.
			if (valeur.StartsWith("##") && !valeur.EndsWith("##"))
			{
				//concaténation du premier attribut d'obtention d'objet avec le nom après chaque point, sauf le premier mot, et remplacer le tableau d'origine
				List<string> temp2 = new List<string>();
				temp2.Add(valeur.Substring(0, valeur.LastIndexOf("#") + 1));
				temp2.AddRange(chaine.Skip(1));
				chaine = temp2.ToArray();
			}
			chaine[chaine.Length - 1] += suffixeAttribut;
			for (int i = 0; i < chaine.Length; i++)
			{

				if (!(i + 1 < chaine.Length))
				{
					result = ValeurReflexion(objetBo, chaine[i].Trim(), hiddenProperties);
				}
				else
				{
					objetBo = ObjetReflexion(objetBo, chaine[i].Trim());
				}
				// A null object stops the walk and logs the segment, and the result stays empty.
				if (objetBo == null)
				{
					Diagnostic.Log(Diagnostic.ELevelLog.Error, "Correspondance", "La valeur: " + chaine[i] + " de la chaine " + valeur + " est nulle et n'a donc pas pu être récupérée", null, true);
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Handles special names and ## calls first, then hiddenProperties, then a property or
		/// field read by reflection. The value is formatted by its type, or an object is printed
		/// through its label.
		/// </summary>
		private static string ValeurReflexion(object objetBo, string valeur, List<string> hiddenProperties = null)
		{
			string result;
			bool booleanVal;
			string pattern = "";

			// extration du formattage s'il y en a un
			if (valeur.Contains("\"") && !valeur.StartsWith("##"))
			{
				// The regex is greedy, so the pattern spans from the first to the last double
				// quote; it is removed from the name and used only by DateDuJour and by ## calls.
				var patternFormat = new Regex("\"(.*)\"");
				var match = patternFormat.Match(valeur);
				if (match.Success)
				{
					valeur = valeur.Replace(match.Groups[0].Value, "");
					pattern = match.Groups[1].Value;
				}
			}

			// Utilisateur and Site read the current user, not objetBo.
			if (valeur == "${Utilisateur}" || valeur == "Utilisateur")
			{
				result = GetlibellePersonne(Engine.CurrentUser);
				return result;
			}

			if (valeur == "${Site}" || valeur == "Site")
			{
				result = (Engine.CurrentUser?.Etablissement?.Nom) ?? string.Empty;
				return result;
			}

			if (valeur == "DateDuJour")
			{
				result = string.IsNullOrEmpty(pattern) ? EvrenixUtils.DateToString(DateTime.Today) : DateTime.Today.ToString(pattern);
				return result;
			}

			if (valeur == "URLIEvrenix")
			{
				result = ConfigurationManagerAccess.Manager.GetValue("urlIEvrenix", "");
				return result;
			}

			if (valeur == "LibellesParc")
			{
				if (objetBo is ElementParc)
				{
					result = CalculLibelleAscendants((ElementParc)objetBo);
					return result;
				}
				Diagnostic.Log(Diagnostic.ELevelLog.Error, "ValeurReflexion", "La valeur: " + valeur + " n'a pas pu être récupérée, cette propriété doit être appliquée à un élément de type ElementParc.", null, true);
				result = string.Empty;
				return result;
			}


			if (valeur.StartsWith("##") && valeur.EndsWith("##"))
			{
				object obj = ObjetReflexion(objetBo, valeur);
				if (obj != null)
				{
					result = FormaterValeurReflexion(obj, pattern);
					return result;
				}
				result = string.Empty;
				return result;

			}


			// These names ending in F return fixed texts: false, the minimum date, or empty text.
			if (valeur == "ReconductionTaciteF")
			{

				result = false.ToString();
				return result;
			}

			if (valeur == "AvenantF")
			{

				result = false.ToString();
				return result;
			}

			if (valeur == "FinValiditePrixContratF")
			{

				result = DateTime.MinValue.ToString();
				return result;
			}

			if (valeur == "DebutValiditePrixContratF")
			{

				result = DateTime.MinValue.ToString();
				return result;
			}

			if (valeur == "MontantContratF")
			{

				result = string.Empty;
				return result;
			}

			// FaxF and TelephoneF are computed only on a Personne; on any other object they fall
			// through to reflection. A non-null office phone takes precedence over the
			// establishment phone.
			if (valeur == "FaxF")
			{
				if (objetBo is Personne)
				{
					Personne p = objetBo as Personne;
					result = p.Etablissement?.Fax;
					return result;
				}
			}

			if (valeur == "TelephoneF")
			{
				if (objetBo is Personne)
				{
					Personne p = objetBo as Personne;
					result = p.TelephoneBureau?.Trim() ?? p.Etablissement?.Telephone?.Trim() ?? "";
					return result;
				}
			}

			try
			{

				// Names listed in hiddenProperties print as empty text.
				if (hiddenProperties != null && hiddenProperties.Contains(valeur))
				{
					result = string.Empty;
					return result;
				}



				object value = null;
				// A public property is tried first, then a field with the same name.
				PropertyInfo prop = objetBo.GetType().GetRuntimeProperty(valeur);
				if (prop == null)
				{

					FieldInfo fld = objetBo.GetType().GetRuntimeField(valeur);
					if (fld != null)
					{
						value = fld.GetValue(objetBo);
						if (value == null)
						{
							// A null member of a domain type clears objetBo, so the result is
							// empty text, and a null string becomes empty text. A null of another
							// type leaves objetBo as the owner, whose label is printed below.
							if (fld.FieldType.IsSubclassOf(typeof(DomainObject))) objetBo = null;
							else if (fld.FieldType == typeof(string)) value = "";
						}
					}
				}
				else
				{
					value = prop.GetValue(objetBo);
					if (value == null)
					{
						if (prop.PropertyType.IsSubclassOf(typeof(DomainObject))) objetBo = null;
						else if (prop.PropertyType == typeof(string)) value = "";
					}
				}

				// A domain object or ModelItem value is not printed directly; it replaces objetBo
				// and gets its text from the label rules below.
				if (value is DomainObject || value is ModelItem)
				{
					objetBo = value;
				}
				else
				{
					// Dates, times, decimals with two places, and booleans as a localized yes or
					// no use the shared formatters.
					if (value is DateTime dateTime)
					{					
						result = EvrenixUtils.DateTimeToString(dateTime);
						return result;
					}

					if (value is TimeSpan span)
					{
						result = EvrenixUtils.TimeToString(span);
						return result;
					}

					if (value is decimal)
					{
						result = EvrenixUtils.DecimalTostring((decimal)value, 2, true);
						return result;
					}

					if (value is bool)
					{
						booleanVal = (bool)value;
						result = booleanVal ? Trad.oui.UpperFirstChar() : Trad.non.UpperFirstChar();
						return result;
					}

					if (value != null)
					{
						// For a domain object, Id prints nothing while the object is pending
						// creation or its unique id contains a dash; an intervention gets a
						// localized number prefix. On a ModelItem, Id prints its Id.
						if (valeur == "Id")
						{
							if(objetBo is DomainObject)
							{
								DomainObject intervention = objetBo as DomainObject;
								if (intervention.ToCreate || intervention.GetUniqueId().Contains("-"))
								{
									result = string.Empty;
									return result;
								}

								// afficher le numéro préfixé en majuscule pour pour interventions
								if (intervention is Intervention)
								{
									result = Trad.num.UpperFirstChar() + " " + intervention.GetUniqueId();
									return result;
								}
								result = intervention.GetUniqueId();
								return result;
							} else
							{
								var modelItem = objetBo as ModelItem;
								if(modelItem != null)
								{
									result = modelItem.Id ?? string.Empty;
									return result;
								} else if(objetBo == default)
								{
									result = string.Empty;
									return result;
								}
							}
						}
						else
						{
							result = value.ToString();
							return result;
						}
					}
				}

				// si je n'ai recupéré le bon nom
				if (objetBo != null)
				{
					// Label rules: Libelle for codes, statuses, sub-statuses, interventions and
					// contracts, the full name for persons, the name for establishments, and the
					// short path for assets.
					if (objetBo is CodeLibelle || objetBo is Statut || objetBo is SousStatut || objetBo is Intervention || objetBo is Contrat)
					{
						result = ((DomainObject)objetBo).Libelle;
						return result;
					}

					Personne de = objetBo as Personne;
					if (de != null)
					{
						result = de.NomComplet;
						return result;
					}

					Etablissement etablissement = objetBo as Etablissement;
					if (etablissement != null)
					{
						result = etablissement.Nom;
						return result;
					}

					ElementParc asset = objetBo as ElementParc;
					if (asset != null)
					{
						result = asset.CheminCourtString;
						return result;
					}

					// Any other object prints its ToString, except that 0 prints as empty text.
					result = objetBo.ToString().Equals("0") ? string.Empty : objetBo.ToString();
					return result;

				}
				result = string.Empty;
				return result;

			}
			catch (Exception ex)
			{
				if(!string.IsNullOrEmpty(valeur)) Diagnostic.Log(Diagnostic.ELevelLog.Error, "GetValueProperty", "La valeur: " + valeur + " n'a pas pu être récupérée " + ex.Message, ex, true);
			}

			result = string.Empty;
			return result;

		}



		/// <summary>
		/// Collects the fields in paragraphs directly inside the row's cells whose merge value or
		/// unknown code starts with the collection name, then resolves each against o; fields of
		/// other collections stay unchanged.
		/// </summary>
		private static void UpdateRow(WTableRow row, string collection, object o, int number = 0, List<string> hiddenProperties = null)
		{
			var fields = new List<WField>();

			foreach (WTableCell cell in row.Cells)
			{
				foreach (Entity entite in cell.ChildEntities)
				{
					switch (entite.EntityType)
						{
						case EntityType.Paragraph:
						{
							foreach (Entity paragraphItem in ((WParagraph)entite).ChildEntities)
							{
								if (paragraphItem is WField)
								{
									if (((WField)paragraphItem).EntityType == EntityType.Field)
									{
										WField field = paragraphItem as WField;
										if (field.FieldType == FieldType.FieldMergeField && (field.FieldValue?.StartsWith(collection) ?? false))
										{
											fields.Add(field);
										}
										else if (field.FieldType == FieldType.FieldUnknown && (field.FieldCode?.Trim().StartsWith(collection) ?? false))
										{
											fields.Add(field);
										}
									}

								}
							}
							break;
						}
					}
				}


			}

			// Parsing runs after the scan, so the cell and paragraph collections are no longer
			// being enumerated while the fields are rewritten.
			foreach (WField field in fields)
			{
				ParseField(o, field, collection, number, hiddenProperties);
			}

		}
	}
}

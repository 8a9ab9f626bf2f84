/*
 * Builds a readable text report of what differs between two controller configurations.
 * CompareControllers runs CompareIo for hardware modules and their base functions, then
 * CompareFunctions for datasets outside base functions, and joins both texts in that order. Items
 * found only in the new configuration are compared with a fresh default SDO created from their
 * definition, so the report lists the settings that differ from defaults. Every comparison goes
 * through ClsSdo.Compare, whose empty result is taken as no difference, and its three out counts
 * are discarded.
 */
using telvedor;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace core.Handlers
{
	public class CompareHandler
	{
		/// <summary>
		/// Like ClsSdo.Compare with three arguments: SDOs of another version are not compared.
		/// </summary>
		public string CompareControllers(aClsController oldController, aClsController newController, bool showDiffWithOriginal) => CompareControllers(oldController, newController, false, showDiffWithOriginal);

		public string CompareControllers(aClsController oldController, aClsController newController, bool doCompareWrongSDOVersions, bool showDiffWithOriginal)
		{
			string compareIo = CompareIo(oldController, newController, doCompareWrongSDOVersions, showDiffWithOriginal);
			string compareFunctions = CompareFunctions(oldController, newController, doCompareWrongSDOVersions, showDiffWithOriginal);

			StringBuilder result = new StringBuilder();
			result.Append(compareIo);
			result.Append(compareFunctions);

			return result.ToString();
		}

		/// <summary>
		/// Pairs each old module with the first still-unused new module of the same ModuleTypeCode,
		/// then compares activation state, IO counts and, per IO position, the base function and
		/// its channels.
		/// </summary>
		private string CompareIo(aClsController oldController, aClsController newController, bool doCompareWrongSDOVersions, bool showDiffWithOriginal)
		{
			StringBuilder result = new StringBuilder();
			List<aClsModule> oldModules = oldController.Source.Hardware.GetAllModules();
			// The bool marks a new module as already paired, so two old modules cannot match the
			// same new one; with two old modules and one new module of type X, the second old
			// module is reported as not found.
			Dictionary<aClsModule,bool> newOldModules = new Dictionary<aClsModule, bool>();

			foreach(aClsModule m in newController.Source.Hardware.GetAllModules())
			{
				newOldModules.Add(m,false);
			}

			foreach(aClsModule oldModule in oldModules)
			{
				KeyValuePair<aClsModule, bool> newModules = 
					newOldModules.FirstOrDefault(m=>!m.Value && m.Key.ModuleTypeCode == oldModule.ModuleTypeCode);

				if( newModules.Key == null ) //Modules doesn't exist anymore at new configuration
				{
					result.Append("\n### The module " + oldModule.Name + " at the old configuration is not found in the new configuration. Can't compare I/O !!! ###\n\n");
					continue;
				}

				aClsModule newModule = newModules.Key;
				newOldModules[newModule] = true;

				// A deactivated module is only announced; its IOs are not compared.
				if(oldModule.IsActive && !newModule.IsActive)
				{
					result.Append("\nDeactivated module '" + oldModule.Name + "'\n\n");
					continue;
				}
				else if(!oldModule.IsActive && newModule.IsActive)
				{
					result.Append("\nActivated module '" + oldModule.Name + "'\n\n");

					// Every base function under the newly activated module's IOs is reported as
					// added.
					foreach(aClsIo ioNode in newModule.IOs)
					{
						foreach( aClsBaseFunction baseFunction in ioNode.Nodes)
						{
							result.Append(CompareAddedBf(baseFunction, newController, doCompareWrongSDOVersions, showDiffWithOriginal));
						}
					}
					continue;
				}

				// Modules that are both active or both inactive reach this IO comparison.
				List<aClsIo> oldModuleIos = oldModule.IOs;
				List<aClsIo> newModuleIos = newModule.IOs;

				// When IO counts differ, a warning is written and only the first Math.Min(old,
				// new) IOs are compared by position.
				if( Math.Abs(oldModuleIos.Count - newModuleIos.Count) > 0)
				{
					result.Append("\nCouldn't compare all Io between new module " + newModule.Name + " and old module " + oldModule.Name + " because the amount of Io is not the same ###\n\n");
				}

				for (int i=0; i < Math.Min(oldModuleIos.Count, newModuleIos.Count); i++)
				{
					// Only the first node of an IO is read as its base function; more nodes on the
					// new side are reported as an added base function, and more on the old side as
					// a removed one with each channel > setting listed.
					if(newModuleIos[i].Nodes.Count > oldModuleIos[i].Nodes.Count)
					{
						result.Append(CompareAddedBf((aClsBaseFunction)newModuleIos[i].Nodes[0], newController, doCompareWrongSDOVersions, showDiffWithOriginal));
						continue;
					}
					else if(oldModuleIos[i].Nodes.Count > newModuleIos[i].Nodes.Count)
					{
						aClsBaseFunction baseFunction = (aClsBaseFunction)oldModuleIos[i].Nodes[0];
						result.Append("Removed basefunction '" + baseFunction.Path + "'\n");
						foreach (TreeNode channel in baseFunction.Nodes)
						{
							foreach (TreeNode node in channel.Nodes)
							{
								result.Append("    - Removed " + channel.Text + " > " + node.Text + "\n");
							}
						}
						result.Append("\n");
						continue;
					}
					else if(oldModuleIos[i].Nodes.Count > 0)
					{
						aClsBaseFunction oldBaseFunction = (aClsBaseFunction)oldModuleIos[i].Nodes[0];
						aClsBaseFunction newBaseFunction = (aClsBaseFunction)newModuleIos[i].Nodes[0];

						int scaledSdoCount;
						int skippedSdoCount;
						int specialSdoCount;

						// The base functions' own datasets are compared first; the channel loop
						// then runs to the larger channel count, so a channel present on one side
						// only is reported as added or removed.
						string compare = ClsSdo.Compare(oldBaseFunction.Dataset, newBaseFunction.Dataset, doCompareWrongSDOVersions, showDiffWithOriginal, false, false, new List<ClsSdo>(), out scaledSdoCount, out skippedSdoCount, out specialSdoCount);

						if(!string.IsNullOrEmpty(compare))
						{
							result.Append(newBaseFunction.Path + " is changed:\n" + compare + "\n\n");
						}

						for (int j=0; j < Math.Max(oldBaseFunction.Nodes.Count, newBaseFunction.Nodes.Count); j++)
						{
							// The null check looks at channel j, so a channel counts as empty
							// when it has no dataset.
							ClsSdo sdoOld = j >= oldBaseFunction.Nodes.Count || oldBaseFunction.Nodes[j].Nodes.Count < 1 ? null : (ClsSdo)oldBaseFunction.Nodes[j].Nodes[0];
							ClsSdo sdoModule = j >= newBaseFunction.Nodes.Count || newBaseFunction.Nodes[j].Nodes.Count < 1 ? null : (ClsSdo)newBaseFunction.Nodes[j].Nodes[0];

							if (sdoOld == null && sdoModule != null)
							{
								result.Append("Added new " + newBaseFunction.Nodes[0].Text + " on " + sdoModule.ParentFunction.Path + "\n");
								// A newly added channel SDO is compared with a default built from
								// its definition, with showDiffWithOriginal forced to false.
								string compare2 = ClsSdo.Compare(sdoModule.SdoDef.CreateNewSdo(sdoModule.Indexoffset, newController.Source, sdoModule.OriginalTextType, sdoModule.ParentFunction, newController.ResMem, newController.FreeCSIs), sdoModule, doCompareWrongSDOVersions, false, false, false, new List<ClsSdo>(), out scaledSdoCount, out skippedSdoCount, out specialSdoCount);
								if (!string.IsNullOrEmpty(compare2))
								{
									result.Append(compare2 + "\n");
								}
								result.Append("\n");
							}
							else if (sdoModule == null && sdoOld != null)
							{
								result.Append("Removed " + oldBaseFunction.Nodes[0].Text + " on " + sdoOld.ParentFunction.Path + "\n");
								continue;
							}
							else if (sdoOld != null && sdoModule != null)
							{
								string compare2 = ClsSdo.Compare(sdoOld, sdoModule, doCompareWrongSDOVersions, showDiffWithOriginal, false, false, new List<ClsSdo>(), out scaledSdoCount, out skippedSdoCount, out specialSdoCount);
								if (!string.IsNullOrEmpty(compare2))
								{
									result.Append("Changed settings on " + sdoModule.ParentFunction.Path + ":\n" + compare2 + "\n\n");
								}
								continue;
							}
						}
					}
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Datasets are matched by IndexPlusOffset. Keys on both sides are compared, keys only on
		/// the new side are reported as added with their differences from defaults, and keys only
		/// on the old side are listed as removed after all new-side entries.
		/// </summary>
		private string CompareFunctions(aClsController oldController, aClsController newController, bool doCompareWrongSDOVersions, bool showDiffWithOriginal)
		{
			StringBuilder result = new StringBuilder();
			Dictionary<ushort, ClsSdo> oldDatasetsDict = oldController.ListUpAllNoneBfDatasets();
			Dictionary<ushort, ClsSdo> newDatasetsDict = newController.ListUpAllNoneBfDatasets();

			foreach (ClsSdo newDataset in newDatasetsDict.Values)
			{
				int scaledSdoCount;
				int skippedSdoCount;
				int specialSdoCount;

				// A fresh list per dataset; a dataset is passed to ClsSdo.Compare in it only when
				// its parent is a ClsFuncWeekTimer.
				List <ClsSdo> weekprogramSdos = new List<ClsSdo>();

				//Check if sdo exsist in old configuration
				if (oldDatasetsDict.ContainsKey(newDataset.IndexPlusOffset))
				{
					if (newDataset.ParentFunction is ClsFuncWeekTimer)
					{
						weekprogramSdos.Add(newDataset);
					}

					//Compare dataset
					string compareString = ClsSdo.Compare(oldDatasetsDict[newDataset.IndexPlusOffset], newDataset, doCompareWrongSDOVersions, showDiffWithOriginal, false, false, weekprogramSdos, out scaledSdoCount, out skippedSdoCount, out specialSdoCount);

					if (!string.IsNullOrEmpty(compareString))
					{
						result.Append("Changed settings on " + newDataset.ParentFunction.Path + ":\n" + compareString + "\n\n");
					}
					continue;
				}
				else
				{
					//Datasets doesn't exist in old configuration
					result.Append("Added new dataset on " + newDataset.ParentFunction.Path + "\n");
					string compareString2 = ClsSdo.Compare(newDataset.SdoDef.CreateNewSdo(newDataset.Indexoffset, newController.Source , newDataset.OriginalTextType, newDataset.ParentFunction, newController.ResMem, newController.FreeCSIs), newDataset, doCompareWrongSDOVersions, false, false, false, new List<ClsSdo>(), out scaledSdoCount, out skippedSdoCount, out specialSdoCount);
					if (!string.IsNullOrEmpty(compareString2))
					{
						result.Append(compareString2 + "\n");
					}
					result.Append("\n");
					continue;
				}

			}

			foreach (ClsSdo oldDataset in oldDatasetsDict.Values)
			{
				if (!newDatasetsDict.ContainsKey(oldDataset.IndexPlusOffset))
				{
					result.Append("Removed " + oldDataset.Text + " on " + oldDataset.ParentFunction.Path + "\n");
					result.Append("\n");
					continue;
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Writes the added header, then compares the base function's dataset with a default, then
		/// every SDO of every channel with a default created with a null parent; the inner foreach
		/// casts each channel child to ClsSdo.
		/// </summary>
		public string CompareAddedBf(aClsBaseFunction baseFunction, aClsController newController, bool doCompareWrongSDOVersions, bool showDiffWithOriginal)
		{
			StringBuilder result = new StringBuilder();

			result.Append("Added basefunction '" + baseFunction.Path + "'\n");

			int scaledSdoCount;
			int skippedSdoCount;
			int specialSdoCount;

			string compare = ClsSdo.Compare(baseFunction.Dataset.SdoDef.CreateNewSdo(baseFunction.Dataset.Indexoffset, newController.Source, baseFunction.Dataset.OriginalTextType, baseFunction, newController.ResMem, newController.FreeCSIs), baseFunction.Dataset, doCompareWrongSDOVersions, showDiffWithOriginal, false, false, new List<ClsSdo>(), out scaledSdoCount, out skippedSdoCount, out specialSdoCount);

			if (!string.IsNullOrEmpty(compare))
			{
				result.Append(compare + "\n");
			}
			
			foreach (TreeNode child in baseFunction.Nodes)
			{
				foreach (ClsSdo node in child.Nodes)
				{
					result.Append("    - Added " + child.Text + " > " + node.Text + "\n");
					string compare2 = ClsSdo.Compare(node.SdoDef.CreateNewSdo(node.Indexoffset, newController.Source, node.OriginalTextType, null, newController.ResMem, newController.FreeCSIs), node, doCompareWrongSDOVersions, showDiffWithOriginal, false, false, new List<ClsSdo>(), out scaledSdoCount, out skippedSdoCount, out specialSdoCount);

					if (!string.IsNullOrEmpty(compare2))
					{
						// Each run of two spaces becomes four, deepening the indentation of child
						// SDO details under the "- Added" line; "  a" becomes "    a".
						result.Append(compare2.Replace("  ", "    ") + "\n");
					}
				}
			}
			result.Append("\n");

			return result.ToString();
		}
	}
}

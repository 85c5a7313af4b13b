/*
 * Holds the drawable parts of one tax form in a list, and draws, prints, saves and loads them.
 * Subclasses supply the concrete component types through the abstract New... factory methods,
 * which ReadPrimitive calls for each record while Initialize reads a form file. The form header
 * (world size, border, and the federal, transparent and landscape flags) is written and read
 * before the component records. Draw, Print and PrintToPdf walk the list in several passes, so
 * clear areas go down first, input lines next and the remaining kinds after them. Window-form
 * components are attached to a parent through the virtual AddPmtvToParent hook and given the tax
 * engine and row.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Drawing;
namespace ZenleRex.Graphics
{
	public abstract class TaxComponentCollection : System.MarshalByRefObject, IDataParameterCollection
	{
	
		/// <summary>
		/// SaveIt writes this string into the header, and Initialize compares it exactly, so a file
		/// holding any other value throws "Wrong form version".
		/// </summary>
		protected static string VERSION = "V1.1";
		
		/// <summary>
		/// Components are kept in insertion order, and that order decides which items paint over
		/// others within each drawing pass; Initialize replaces this list with a new one.
		/// </summary>
		protected ArrayList parms;

		/// <summary>
		/// Set only by the three-argument constructor or by Initialize, since the properties expose
		/// getters only.
		/// </summary>
		protected int worldWidth;
		protected int worldHeight;

		/// <summary>
		/// These three flags are packed into the single IsFedForm header string by SaveIt.
		/// </summary>
		protected bool isFedForm = false;
		public bool isTransparent = false;
		protected bool isLandscape = false;

		protected int startBorderX = 0;
		protected int startBorderY = 0;
		protected int borderWidth = 0;
		protected int borderHeight = 0;

		/// <summary>
		/// Hold the kind bytes of the last two records read by ReadPrimitive.
		/// </summary>
		private int previousID = 0;
		private int previousID1 = 0;

		/// <summary>
		/// ReadPrimitive calls one factory for each kind byte it reads; for example, byte 3 gives
		/// NewTaxFormRectangle.
		/// </summary>
		abstract protected TaxFormBaseRectangle NewTaxFormRectangle();
		
		abstract protected TaxFormBaseLabel NewTaxFormLabel();
		
		abstract protected TaxFormBaseClearArea NewTaxFormClearArea();
    
		abstract protected TaxFormBaseCheckBox NewTaxFormCheckBox();
    
		abstract protected TaxFormBaseImage NewTaxFormImage();
    
		abstract protected TaxFormBaseText NewTaxFormText();
    
		abstract protected TaxFormBaseInputLine NewTaxFormInputLine();
    
		abstract protected TaxFormBaseDate NewTaxFormDate();
			    

		abstract protected TaxFormBaseLine NewTaxFormLine();
				
		abstract protected TaxFormBasePolygon NewTaxFormPolygon();

		abstract protected TaxFormBaseCells NewTaxFormCells();
    
		abstract protected TaxFormBaseButton NewTaxFormButton();

		abstract protected TaxFormBaseLink NewTaxFormLink();

		/// <summary>
		/// World size stays 0 and all flags stay false until Initialize reads a file.
		/// </summary>
		public TaxComponentCollection()
		{
			parms = new ArrayList();
		}
		
		/// <summary>
		/// Constructor called to create a new tax form to an universe number, e.g width of the form in pxels and height of the form in pixels
		/// </summary>
		/// <param name="isFed"> True for a federal form, false for a provincial form</param>
		public TaxComponentCollection(bool isFed, int width, int height)
		{
			worldWidth = width;
			worldHeight = height;
			isFedForm=isFed;
			
			parms = new ArrayList();




		}

		/// <summary>
		/// Copies the border settings and components into newCol, but not world size or the federal
		/// flag, which newCol must already have from its constructor.
		/// </summary>
		protected void Init(TaxComponentCollection newCol)
		{
			newCol.IsTransparent = isTransparent;
			newCol.StartBorderX = startBorderX;
			newCol.StartBorderY = startBorderY; 
			newCol.BorderWidth = borderWidth; 
			newCol.BorderHeight = borderHeight;
			
			foreach (object o in parms)
			{

				// Only labels and label lines are cloned; every other entry is added as the same
				// reference, so both collections share those components.
				TaxFormLabel l = o as TaxFormLabel;
				if (l != null) 
				{
					newCol.Add(l.Clone());
				}
				else
				{
					TaxFormLabelLine lL = o as TaxFormLabelLine;
					if (lL != null) 
					{
						newCol.Add(lL.Clone());
					}
					else
					{
						newCol.Add(o);						
					}
				}
			}
			
		}


		#region Public Properties 
		/// <summary>
		/// Horizontal lenght of the form, not including the border.
		/// </summary>
		public int WorldWidth
		{
			get { return worldWidth; }
		}

		/// <summary>
		/// Returns true if the form is a federal form.
		/// </summary>
		public bool IsFed
		{
			get { return isFedForm; }
			set { isFedForm = value; }
		}
		/// <summary>
		/// Returns true if the form has no background color.
		/// </summary>
		public bool IsTransparent
		{
			get { return isTransparent; }
			set { isTransparent = value; }
		}
		
		/// <summary>
		/// Returns true if the form is in landscape orientation.
		/// </summary>
		public bool IsLandscape
		{
			get { return isLandscape; }
			set { isLandscape = value; }
		}


		/// <summary>
		/// Vertical lenght of the form, not including the border.
		/// </summary>
		public int WorldHeight
		{
			get { return worldHeight; }
		}
		/// <summary>
		/// The left margin of the area that is printed to a sheet of the paper
		/// </summary>
		public int StartBorderX
		{
			get { return startBorderX; }
			set { startBorderX = value;}
		}

		/// <summary>
		/// The top margin of the area that is printed to a sheet of the paper
		/// </summary>
		public int StartBorderY
		{	
			get { return startBorderY; }
			set { startBorderY = value;}
		}

		/// <summary>
		/// The width of the area that is printed to a sheet of the paper on the screen
		/// </summary>
		public int BorderWidth
		{
			get { return borderWidth; }
			set { borderWidth = value;}
		}

		/// <summary>
		/// The height of the area that is printed to a sheet of the paper on the screen
		/// </summary>
		public int BorderHeight
		{
			get { return borderHeight; }
			set { borderHeight = value;}
		}
		#endregion

		#region IList Members
		/// <summary>
		/// Copy the collection to the given array starting at the given index
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(Array array , int index )
		{
			// The list members below all pass straight through to the parms ArrayList.
			parms.CopyTo(array,index);
		}
		
		public int Count
		{
			get{ return parms.Count;}
		}
			
		public bool IsSynchronized
		{
			get{ return parms.IsSynchronized;}
		}

		public object SyncRoot
		{
			get{ return parms.SyncRoot;}
		}
		
		public IEnumerator GetEnumerator()
		{
			return parms.GetEnumerator();
		}

		/// <summary>
		/// Add an TaxFormComponent
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int Add(object value)
		{
			// Returns the index of the new entry, as ArrayList.Add does.
			return parms.Add(value);
		}
		
		/// <summary>
		/// Removes all the TaxFormComponent in the list
		/// </summary>
		public void Clear()
		{
			parms.Clear();
		}
		
		public bool Contains( object  value )
		{
			return parms.Contains(value);
		}
		
		public int IndexOf( object  value )
		{
			return parms.IndexOf(value);
		}
		
		public void Insert( int  index, object  value )
		{
			parms.Insert(index, value);
		}
		
		public void Remove( object  value )
		{
			parms.Remove(value);
		}
		
		public void RemoveAt( int  index )
		{
			parms.RemoveAt(index);
		}
		
		public bool IsFixedSize
		{	
			get { return parms.IsFixedSize; }
		}
		
		public bool IsReadOnly
		{	
			get { return parms.IsReadOnly; }
		}

		/// <summary>
		/// Return the TaxFormComponent item at the given index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		/// 
		public object this[int index]
		  {
	  		get { return this.parms[index]; }
    
	   		set { this.parms[index] = value; }
  		}
		#endregion

		#region IDataParameterCollection Members

		/// <summary>
		/// The string-keyed members look nothing up: Contains returns true, IndexOf returns 0,
		/// RemoveAt does nothing and the indexer returns null.
		/// </summary>
		public bool Contains(string parameterName)
		{
			return true;
		}

		public int IndexOf(string parameterName)
		{
			return 0;
		}

		public void RemoveAt(string parameterName)
		{
		}

		/// <summary>
		/// Get the TaxFormComponent item with the TaxFormComponent string name, always returns null.
		/// </summary>
		public object this[string parameterName]
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		#endregion
		public virtual void Draw(TaxFormDrawContext drwCtxt, bool seeThrough)
		{
			try
			{
				
			
			// When seeThrough is true, clear areas are not drawn in any pass, because the last
			// pass excludes them as well.
			if (!seeThrough)
			{
				foreach (object o in parms)
				{
					if (o is TaxFormClearArea)
					((TaxFormComponent) o).Draw(drwCtxt);
				}

			}

			// Input lines come second, cells third, then all other kinds, so those other kinds
			// paint on top. A non-component entry throws on the cast, and the outer catch then
			// stops the rest of the drawing.
			foreach (object o in parms)
			{
				if (o is TaxFormInputLine)
					((TaxFormComponent) o).Draw(drwCtxt);  	
			}
			
			foreach (object o in parms)
			{
				if (o is TaxFormCells) 
					((TaxFormComponent) o).Draw(drwCtxt);  	
			}
			

			foreach (object o in parms)
			{
				if (!(o is TaxFormClearArea) && !(o is TaxFormInputLine) && !(o is TaxFormCells))
					((TaxFormComponent) o).Draw(drwCtxt);  	
			}

			} catch (Exception ex) {}
		}
		
		/// <summary>
		/// Each item is printed inside its own try, so one failing item does not stop the others.
		/// Cells are printed in the third pass here, not in a pass of their own, and lines are
		/// printed last, on top.
		/// </summary>
		public void Print(TaxFormDrawContext drwCtxt, int x_off, int y_off)
		{
			foreach (object o in parms)
			{
				try
				{
				if (o is TaxFormClearArea) 
				((TaxFormComponent) o).Print(drwCtxt, x_off, y_off);
				} catch (Exception ex) {}
			}

			
			foreach (object o in parms)
			{
				try
				{
				if (o is TaxFormInputLine)
					((TaxFormComponent) o).Print(drwCtxt, x_off, y_off);  	
				} catch (Exception ex) {}
			}

			foreach (object o in parms)
			{
				try
				{

				if (!(o is TaxFormClearArea) && !(o is TaxFormInputLine) && !(o is TaxFormLine))
					((TaxFormComponent) o).Print(drwCtxt, x_off, y_off);  	
				} catch (Exception ex) {}
			}
			foreach (object o in parms)
			{
				try
				{
				if (o is TaxFormLine) 
				((TaxFormComponent) o).Print(drwCtxt, x_off, y_off);
				} catch (Exception ex) {}
			}

		}


		/// <summary>
		/// Uses the same four-pass order as Print, but calls PrintToPdf on each component.
		/// </summary>
		public void PrintToPdf(TaxFormDrawContext drwCtxt, int x_off, int y_off)
		{
			foreach (object o in parms)
			{
				try
				{
				if (o is TaxFormClearArea) 
				((TaxFormComponent) o).PrintToPdf(drwCtxt, x_off, y_off);
				} catch (Exception ex) {}
			}
			
			
			foreach (object o in parms)
			{
				try
				{
				if (o is TaxFormInputLine)
					((TaxFormComponent) o).PrintToPdf(drwCtxt, x_off, y_off);  	
				} catch (Exception ex) {}
			}
			
			foreach (object o in parms)
			{
				try
				{
				
				if (!(o is TaxFormClearArea) && !(o is TaxFormInputLine) && !(o is TaxFormLine))
					((TaxFormComponent) o).PrintToPdf(drwCtxt, x_off, y_off);  	
				} catch (Exception ex) {}
			}
			foreach (object o in parms)
			{
				try
				{
				if (o is TaxFormLine) 
				((TaxFormComponent) o).PrintToPdf(drwCtxt, x_off, y_off);
				} catch (Exception ex) {}
			}

		}

		/// <summary>
		/// Only window-form components have their values reset; all other entries are left as they
		/// are.
		/// </summary>
		public void ReInitialize()
		{
			foreach (object o in parms)
			{
				TaxFormWinFormComponent comp = o as TaxFormWinFormComponent;
				if (comp != null)
       				comp.InitValue();
			}
			
		}


		/// <summary>
		/// Disposes only the window-form components, and leaves the list itself unchanged.
		/// </summary>
		public void Dispose()
		{
			foreach (object o in parms)
			{
				TaxFormWinFormComponent comp = o as TaxFormWinFormComponent;
				if (comp != null)
					comp.Dispose();
				
			}
		}
		
		/// <summary>
		/// For "form.bin", an existing file is first copied to "form.bin.back". The backup is
		/// deleted only when SaveIt and Close both finish, so if writing throws, the backup stays
		/// next to the partly written file.
		/// </summary>
		public void SaveToFile(string fileName)
		{
		
			string backUpFileName = fileName+".back";
			if (File.Exists(fileName))
			{
				FileAttributes fa = File.GetAttributes(fileName);
				// Bitwise test of the ReadOnly attribute; a read-only file is refused before any
				// backup is made.
				if (((int)fa & (int)(FileAttributes.ReadOnly)) == (int)FileAttributes.ReadOnly)
					throw new ApplicationException("File "+fileName+" is read only");

				File.Copy(fileName, backUpFileName, true);

			}			
			
			// FileMode.Create truncates the existing file, which is why the backup copy is made
			// first.
			BinaryWriter bw = new BinaryWriter( new FileStream( fileName , FileMode.Create  ));  
			TaxFormBinaryWriterReader  tbw = new TaxFormBinaryWriterReader( bw );

			try
			{
				SaveIt( tbw );

				tbw.Flush();
			}
			finally
			{
				tbw.Close();
			}
			if (File.Exists(backUpFileName))
				File.Delete(backUpFileName);
		}
		

		/// <summary>
		/// Header fields must be written in the same order that Initialize reads them.
		/// </summary>
		private void SaveIt( TaxFormWriterReader wr)
		{
			wr.StartHeader();
			
			wr.Write("Version", VERSION);
			wr.Write("Date", DateTime.Now.ToString());
			wr.Write("WorldWidth", worldWidth);
			wr.Write("WorldHeight", worldHeight);
			
			wr.Write("StartBorderX", startBorderX);
			wr.Write("StartBorderY", startBorderY); 
			wr.Write("BorderWidth", borderWidth); 
			wr.Write("BorderHeight", borderHeight);

			string isfed;

			// Encodes the flags as "B" for transparent, "Y" for federal and "N" otherwise, with
			// "L" appended for landscape; a federal landscape form gives "YL". A transparent
			// federal form saves as "B" and therefore reloads with IsFed false.
			if (isTransparent) isfed = "B";
			else if (isFedForm) isfed = "Y";
			else isfed = "N";

			if (isLandscape) isfed = isfed + "L";
		
			wr.Write("IsFedForm", isfed);
			// The count includes entries that are skipped below. On load, ReadPrimitive advances
			// the loop index by a print element's CompList.Count.
			wr.Write("PrimitivesCount", parms.Count );		
			wr.EndHeader();
			
			foreach (object o in parms)
			{
				TaxFormComponent comp = o as TaxFormComponent;

				// Skips non-component entries and components whose HasParent is set, so these get
				// no record of their own.
				if (comp == null || comp.HasParent) continue;

				wr.NewForm( comp.GetId() );
				comp.Write( wr );
				wr.EndForm();
			}
		}


		/// <summary>
		/// The fields are assigned only after the whole header has been read, so a version mismatch
		/// throws and leaves this object unchanged.
		/// </summary>
		public void Initialize(string fName, ZenleRex.TaxEngine.TaxEngineManager taxEngine,int row)
		{
			// Backslashes are turned into forward slashes before the file is opened.
			string fileName = fName.Replace ("\\", "/");


			BinaryReader br = new BinaryReader( new FileStream( fileName , FileMode.Open, FileAccess.Read, FileShare.Read));
			TaxFormBinaryWriterReader  tbr = new TaxFormBinaryWriterReader( br );
			try
			{

			string version = tbr.ReadString("Version");

			if (!version.Equals(VERSION))
			{
				throw new Exception("Wrong form version");
			}
			
			string Date = tbr.ReadString("Date");
			int wW = tbr.ReadInt("WorldWidth");
			int wH = tbr.ReadInt("WorldHeight");
			
			int sbX = tbr.ReadInt("StartBorderX");
			int sbY = tbr.ReadInt("StartBorderY"); 
			int bW = tbr.ReadInt("BorderWidth"); 
			int bH = tbr.ReadInt("BorderHeight");
			

			string isFed = tbr.ReadString("IsFedForm");

			
			bool isLand = false;
			// For "YL", isLand becomes true and isFed becomes "Y". A one-character value leaves
			// landscape false.
			if (isFed.Length == 2)
			{
				if  (isFed.Substring(1).Equals("L")) 
					isLand = true;
				
				isFed = isFed.Substring(0,1);
			}
			int om = tbr.ReadInt("PrimitivesCount");

			worldWidth = wW;
			worldHeight = wH;
			isFedForm = isFed.Equals("Y");
			// The existing components are dropped without being disposed.
			parms = new ArrayList();

			IsLandscape= isLand;

			isTransparent = isFed.Equals("B");
			StartBorderX = sbX;
			StartBorderY = sbY; 
			BorderWidth = bW; 
			BorderHeight = bH;
			
			TaxFormComponent comp;
			// Starts at 1 and goes up by one for each window-form component attached to its
			// parent.
			int nextIndex = 1;
			// i is passed by ref so that ReadPrimitive can skip ahead. A record that throws is
			// ignored, and the loop continues with the next one.
			for (int i = 0; i < om; i++) 
			{
				try
				{
					comp = ReadPrimitive(taxEngine, row, tbr,isFed, ref nextIndex, ref i);		
				
				}
				catch (Exception ex) {}
			}
			}
			finally
			{
				br.Close();
			}

			

		}



		/// <summary>
		/// Re-attaches the components already in the list, numbering them from 1, and sets the
		/// engine on each; a row of -1 keeps each component's current Row.
		/// </summary>
		public void Initialize(ZenleRex.TaxEngine.TaxEngineManager taxEngine,int row)
		{
			int nextIndex = 1;
			foreach (object o in parms) 
			{
				TaxFormWinFormComponent comp = o as TaxFormWinFormComponent;

				if (comp != null) 
				{
					AddPmtvToParent(comp, nextIndex++);
					
					comp.CurrentTaxEngineMgr = taxEngine;
					if (row != -1) 
					comp.Row = row;
					
				}
			}
		}

		/// <summary>
		/// These hooks do nothing in the base class; subclasses override them to attach a
		/// component's view or set its parent's color.
		/// </summary>
		protected  virtual void AddPmtvToParent(TaxFormWinFormComponent prmtv,int nextIndex)
		{
		}
		protected  virtual void RemovePmtvFromParent(TaxFormWinFormComponent prmtv)
		{
		}
		protected  virtual void SetPmtvParentColor(TaxFormWinFormComponent prmtv,string isfed)
		{
		}

		/// <summary>
		/// Reads the kind byte and creates the matching component, then reads that component's
		/// data. An unknown byte consumes only the byte and returns null, so nothing is added.
		/// </summary>
		internal TaxFormComponent ReadPrimitive(ZenleRex.TaxEngine.TaxEngineManager taxEngine, int row, TaxFormBinaryWriterReader wr, string isfed, ref int nextIndex, ref int index )
		{
			TaxFormComponent prmtv = null;	
			
			byte  name = wr.ReadByte("PrimitiveName");
				
			switch (name)
			{	
				case 3:
					prmtv = NewTaxFormRectangle();
					break;
				case 4:
					prmtv = NewTaxFormLabel();
					break;
				case 5:
					prmtv = NewTaxFormClearArea();
					break;
				case 6:
				{
					TaxFormBaseCheckBox chkB = NewTaxFormCheckBox();
					// Unlike the other kinds, a check box is attached to its parent before its
					// data is read.
					AddPmtvToParent(chkB,nextIndex);
					prmtv = chkB;
				}
					break;
				case 7:
				{
					TaxFormBaseImage i = NewTaxFormImage();
				
					prmtv = i;
					break;
				}
				case 8:
				{
					TaxFormBaseText txt = NewTaxFormText();
					prmtv = txt;
					break;
				}
				case 9:
				{
					TaxFormBaseInputLine iLine = NewTaxFormInputLine();
					prmtv = iLine;
					break;
				}
				case 10:
				{
					
					// Kinds 10, 12, 13, 18, 19 and 21 are created directly, not through a factory,
					// so a subclass cannot substitute them.
					TaxFormCheckBoxNoPrint chkB = new TaxFormCheckBoxNoPrint();
				
					prmtv = chkB;
					break;
				}
				case 11:
				{
					
					TaxFormBaseDate iDate = NewTaxFormDate();
					// Dates, SIN fields and cells get the parent color from the flag string, which
					// has its landscape suffix already stripped.
					SetPmtvParentColor(iDate,isfed);
					prmtv = iDate;
					break;
				}
				case 12:
				{
					TaxFormSIN iSIN= new TaxFormSIN();
					SetPmtvParentColor(iSIN,isfed);					
					prmtv = iSIN;
					break;
				}
				case 13:
				{
					TaxFormRotatedLabel iLabel = new TaxFormRotatedLabel();
					
					prmtv = iLabel;
					break;
				}

				case 14:
					prmtv = NewTaxFormLine();
					break;
				
				case 15:
					prmtv = NewTaxFormPolygon();
					break;
				
				case 16:
				{
					TaxFormBaseCells iTable = NewTaxFormCells();
					SetPmtvParentColor(iTable,isfed);
					prmtv = iTable;
					break;
				}					
				case 17:
				{
					TaxFormBaseButton iButton = NewTaxFormButton();
					
					prmtv = iButton;
				
					break;
				}
				case 18:
				{
					
					TaxFormLabelLine iLLabel = new TaxFormLabelLine();
					prmtv = iLLabel;
					
					break;
				}
				case 19:
				{
					TaxFormTPFText iTPFText = new TaxFormTPFText();
					prmtv = iTPFText;
					break;
				}
						
				case 20:
				{
					// A text link is read below and added like the other components.
					TaxFormBaseLink iLink = NewTaxFormLink();
					prmtv = iLink;
					break;
				}
				case 21:
				{
					TaxFormCRAPrintElm cRPrintE = new TaxFormCRAPrintElm();
					prmtv = cRPrintE;
					break;
				}
							
				default:
					break;
				
			}
	
						
			if (prmtv != null)
			{
			
				TaxFormWinFormComponent comp = prmtv as TaxFormWinFormComponent;

				// A print element reads its own data using the engine, row, this collection and
				// nextIndex. The caller's index then moves past its CompList.Count entries; with 3
				// entries, the loop goes on 4 positions later.
				if (prmtv is TaxFormCRAPrintElm)
				{
					TaxFormCRAPrintElm ph = prmtv as TaxFormCRAPrintElm;
					ph.Read(taxEngine,row,wr,isfed,this,ref nextIndex);
					index += ph.CompList.Count;	
				} 
				else 
				{
					// Row is set before Read.
					if (comp != null)
						comp.Row = row;
					prmtv.Read(wr );
				}

				// InitValue runs only after the component is attached and its engine and row are
				// set.
				if (comp != null)
				{
					AddPmtvToParent(comp,nextIndex++);
					comp.CurrentTaxEngineMgr = taxEngine;
					comp.Row = row;
					comp.InitValue();
				}
				// A component whose AddIt is false is not kept, and is detached from its parent.
				if (prmtv.AddIt)
	            	Add(prmtv);
				else
				{
					if (comp != null)
						RemovePmtvFromParent(comp);
				}
			}

			// Shifts the kind history, so that previousID1 gets the older byte.
			previousID1 = previousID;
			previousID = name;
		

			return prmtv;

		}
			
	}
	
}

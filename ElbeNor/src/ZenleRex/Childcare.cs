/*
 * Holds per-child data. Each ChildInfo carries names, incomes, medical, tuition and other amounts,
 * a list of ChildCareExp entries, and a DependTrsfer record of federal and provincial line values
 * with override flags. ChildCareExpCollection and ChildInfoCollection are typed wrappers over
 * CollectionBase that offer Add and a get-only indexer. ChildInfo.MakeCopy overwrites an existing
 * instance from another and builds new DependTrsfer and ChildCareExp objects, so the two instances
 * share none of them.
 */
using System;
using System.Collections;

namespace ZenleRex
{
	
	/// <summary>
	/// One expense entry holding two separate amounts, Exp and ExpQC, for the organization Org,
	/// plus an integer Board. The parameterless constructor sets Org to an empty string, not null.
	/// </summary>
	public class ChildCareExp
	{
		public double Exp;
		public double ExpQC;
		public string Org;
		public int Board;
		 
		public ChildCareExp()
		{
		  Exp = 0;
		  ExpQC = 0;
		  Org = string.Empty;
		  Board = 0;
		}
		
		/// <summary>
		/// Parameters come in the order org, brd, exp, expqc, which differs from the field order;
		/// ChildInfo.MakeCopy passes them in this order.
		/// </summary>
		public ChildCareExp(string org, int brd, double exp, double expqc)
		{
			Exp= exp;
			ExpQC = expqc;
            Org = org;
			Board = brd;
		}
	}

	public class DependTrsfer
	{
		public bool canClaimIt;
		public double fedLine2;
		public bool fedLine2Over;
		public double fedLine4;
		public bool fedLine4Over;
		public double fedLine6;
		public double provLine2;
		public bool provLine2Over;
		public double provLine4;
		public bool provLine4Over;
		public double provLine6;

		public DependTrsfer()
		{
			canClaimIt = false;
			fedLine2 = 0;
			fedLine2Over = false;
			fedLine4 = 0;
			fedLine4Over = false;
			fedLine6 = 0;
			provLine2 = 0;
			provLine2Over = false;
			provLine4 = 0;
			provLine4Over = false;
			provLine6 = 0;
		}

		/// <summary>
		/// Copies every field into a new instance; all fields are value types, so the copy shares
		/// nothing with this one.
		/// </summary>
		public DependTrsfer MakeCopy()
		{
			DependTrsfer result;

			result = new DependTrsfer();
			result.canClaimIt  = this.canClaimIt;
			result.fedLine2    = this.fedLine2;
		    result.fedLine2Over= this.fedLine2Over;
			result.fedLine4    = this.fedLine4;
			result.fedLine4Over= this.fedLine4Over;
			result.fedLine6    = this.fedLine6;
			result.provLine2   = this.provLine2;
			result.provLine2Over= this.provLine2Over;
			result.provLine4   = this.provLine4;
			result.provLine4Over= this.provLine4Over;
			result.provLine6   = this.provLine6;
			return result;
		}

	}

	/// <summary>
	/// Typed list of ChildCareExp stored in CollectionBase's inner list, which also supplies Count,
	/// Clear and RemoveAt.
	/// </summary>
	public class ChildCareExpCollection : CollectionBase
	{
		// Constructor
		public ChildCareExpCollection()
		{
		}

		public virtual void Add(ChildCareExp exp)
		{
			List.Add(exp);
		}

		/// <summary>
		/// An out-of-range index throws from the inner list. The indexer has no setter, but the
		/// returned object can still be changed in place.
		/// </summary>
		public virtual ChildCareExp this[int Index]
		{
			// Read-only indexer
			get
			{
				return (ChildCareExp)List[Index];
			}
			// No set accessor
		}
	}

	/// <summary>
	/// Fields the constructor does not set, such as fitness, arts, adoptionP, the tuition amounts,
	/// incomeNil and med_claim, start at 0 or false.
	/// </summary>
	public class ChildInfo
	{
		public string firstName;
		public string lastName;
		public string dob;
        public double adoption;
        public double adoptionP;
        public ChildCareExpCollection _expenses;
        public string sin;
        public string infirm;
        public double netIncome;
        public double qcNetIncome;
        public bool incomeNil;
        public double medicalExp_F;
        public double medicalExp_P;
        public bool med_claim;
        public double tuitionTrsf;
        public bool tuitionTrsf_claim;
        public double tuitionTrsf_P;
        public bool tuitionTrsf_P_claim;
        public double tuitionTrsf_P2;
        public double fitness;
        public double arts;

		public double medicalExpA;
		public double medicalExpV;
		public double medicalExpM;
		public double medicalExpO;

		public string relation;
		public string address;
		public bool withTP;

		public string infirmDesc;

		/// <summary>
		/// Relation_fr and Relation_en hold 15 labels in the same order, so one index gives the
		/// same relation in either language; for example, index 1 is Fils and Son.
		/// </summary>
		public static string [] Relation_fr = new string[] {
			"Fille","Fils","Petite-fille","Petit-fils","Ni\x00e8ce","Neveu","Soeur","Fr\x00e8re","Tante","Oncle",
			"M\x00e8re","P\x00e8re","Grand-m\x00e8re","Grand-p\x00e8re","Autre"
			};

		public static string [] Relation_en = new string[] {
			"Daughter","Son","Granddaughter","Grandson","Niece","Nephew","Sister","Brother","Aunt","Uncle",
			"Mother","Father","Grandmother","Grandfather","Other"
			};

		public DependTrsfer transfer;

		// Constructor
		public ChildInfo(string firstName, string lastName)
		{
          this.firstName = firstName;
          this.lastName = lastName;
		  dob = string.Empty;;
		  _expenses = new ChildCareExpCollection();
          netIncome = qcNetIncome = 0;
          medicalExp_F = medicalExp_P = 0;
		  medicalExpA = medicalExpV = medicalExpM = medicalExpO = 0;
          adoption = 0;
          sin = string.Empty;
          // infirm is kept as a string and defaults to "0".
          infirm = "0";
		  relation = string.Empty;
		  address = string.Empty;
		  // withTP and both tuition claim flags default to true, and transfer starts as an
		  // all-zero DependTrsfer.
		  withTP = true;
		  infirmDesc = string.Empty;
		  tuitionTrsf_claim = true;
		  tuitionTrsf_P_claim = true;
		  transfer = new DependTrsfer();
		}

		public ChildCareExpCollection Expenses
		{
			get
			{
				return _expenses;
			}
		}

		/// <summary>
		/// Overwrites this instance with cp's values, so cp and cp.transfer must be non-null.
		/// Strings are shared, while transfer and each expense are rebuilt as new objects so later
		/// edits to one child do not reach the other.
		/// </summary>
		public void MakeCopy(ChildInfo cp)
		{
			firstName = cp.firstName;
			lastName = cp.lastName;
			dob = cp.dob;
			address = cp.address;
			withTP = cp.withTP;
			netIncome = cp.netIncome;
            qcNetIncome = cp.qcNetIncome;
            adoption = cp.adoption;
            medicalExp_F = cp.medicalExp_F;
            medicalExp_P = cp.medicalExp_P;
			medicalExpA = cp.medicalExpA;
			medicalExpV = cp.medicalExpV;
			medicalExpM = cp.medicalExpM;
			medicalExpO = cp.medicalExpO;
            tuitionTrsf = cp.tuitionTrsf;
            tuitionTrsf_claim = cp.tuitionTrsf_claim;
            tuitionTrsf_P = cp.tuitionTrsf_P;
			tuitionTrsf_P_claim = cp.tuitionTrsf_P_claim;
			tuitionTrsf_P2 = cp.tuitionTrsf_P2;
			fitness = cp.fitness;
			arts = cp.arts;
			adoptionP = cp.adoptionP;
			incomeNil = cp.incomeNil;
			med_claim = cp.med_claim;
			transfer = cp.transfer.MakeCopy();
			sin = cp.sin;
			infirm = cp.infirm;
			relation = cp.relation;
			infirmDesc = cp.infirmDesc;

			// Existing entries are dropped first, so afterwards this child holds exactly cp's
			// expenses, in cp's order.
			_expenses.Clear();

			for (int i = 0; i < cp.Expenses.Count; i++)
			{
				_expenses.Add(new ChildCareExp(cp.Expenses[i].Org, cp.Expenses[i].Board, cp.Expenses[i].Exp, cp.Expenses[i].ExpQC));
			}
		}
	}

    // Declare the ChildInfoCollection class.
    public class ChildInfoCollection : CollectionBase
    {
		// Constructor
		public ChildInfoCollection()
		{
		}

		public virtual void Add(ChildInfo info)
		{
			List.Add(info);
		}

		/// <summary>
		/// Same read-only indexer pattern as ChildCareExpCollection: it casts from the inner list,
		/// and out-of-range indexes throw.
		/// </summary>
		public virtual ChildInfo this[int Index]
		{
			// Read-only indexer
			get
			{
				return (ChildInfo)List[Index];
			}
			// No set accessor
		}
    }
}

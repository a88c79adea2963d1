/*
 * Base form that shows or edits one element. It keeps the element, an optional control handler and
 * an optional element view description for subclasses to use. Each constructor sets only the
 * fields it receives, leaving the rest null. SaveData returns false and UpdateData does nothing
 * until a subclass overrides them.
 */
using System.Windows.Forms;

using CE.PriroTec.InfoAttribute;
using CE.Form;

namespace CE.Element.BasicElement
{
	public class CBasicElementControl : CBasicViewForm
    {
        #region Properties

        public CCEBasicElement p_basicElement 
		{
			get{return m_basicElement;}
        }

        protected CCEBasicElement m_basicElement = null; 
        protected IBasicElementControlHandler m_controlHandler = null;
		protected CCEElementViewDesc m_elemViewDesc = null;

        #endregion
        
        #region Constructors and Deconstructors

        public CBasicElementControl(CCEBasicElement basicElement) 
        {
            m_basicElement = basicElement;
        }
        
        public CBasicElementControl(CCEBasicElement basicElement, IBasicElementControlHandler controlHandler)
        {
            m_basicElement = basicElement;
            m_controlHandler = controlHandler;
        }

        public CBasicElementControl(CCEBasicElement basicElement, IBasicElementControlHandler controlHandler, CCEElementViewDesc elemViewDesc)
        {
            m_basicElement = basicElement;
            m_controlHandler = controlHandler;
			m_elemViewDesc = elemViewDesc;
        }
        
        #endregion

		#region Additional internal and external Methods

        /// <summary>
        /// Returns false by default, so a form without its own save logic never reports success.
        /// </summary>
        public virtual bool SaveData() {return false;}
        public virtual void UpdateData() {}
        
		#endregion

    }
}

/*
 * Builds a row of CPF digit entry boxes when shown, sized by a configured digit count, and fades
 * in a help icon after a delay. InitializeComponent stores the screen and descriptor and hides the
 * help group. ShowComponent then starts two coroutines: one rebuilds the digit grid and one
 * reveals the icon five seconds later. The rebuild removes old digit widgets from hudElements
 * before destroying them, registers each new digit's widget, chains the digits for rightward
 * keypad navigation and selects the first box.
 */
using System.Collections;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_DinamicCpfDigits : HCOM_CPFDigits
    {
        [Inject]
        private IConfiguration _configuration = null;

        [Inject]
        private IInputService input;

        private IHComponentDescriptor _descriptor;

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent (screen, descriptor);

            _screen = screen;
            _descriptor = descriptor;
            _descriptorCpfDigits.infoHelpGroup.GetComponent<CanvasGroup>().alpha = 0;
		}

		public override void ShowComponent(object screenData)
		{
		    StartCoroutine(PopulateScreen(_screen, _descriptor));
		    StartCoroutine(ShowInfoIcon());
			base.ShowComponent (screenData);			
		}

        IEnumerator ShowInfoIcon()
        {
            yield return new WaitForSeconds(5f);
            _descriptorCpfDigits.infoHelpGroup.GetComponent<CanvasGroup>().alpha = 1;
        }

		IEnumerator PopulateScreen(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptorCpfDigits = descriptor as HDES_CPFDigits;

		    var gridTransform = _descriptorCpfDigits.grid.transform;
		    if (gridTransform.childCount > 0)
		    {
		        for (int i = gridTransform.childCount - 1; i >= 0; i--)
		        {
		            var oldDigit = gridTransform.GetChild(i).gameObject;
		            // A digit's widgets are dropped from hudElements before the digit is
		            // destroyed, so the list keeps no entries for removed boxes. Walking from the
		            // last index down keeps every GetChild index valid whether or not the destroy
		            // takes effect at once.
		            foreach (var oldWidget in oldDigit.GetComponentsInChildren<HWidget>(true)) hudElements.Remove(oldWidget);
		            HUDTools.Destroy(oldDigit);
		        }
		    }

            yield return new WaitForEndOfFrame();

            int numberOfDigits;
            // If the configured count is zero or less, the loop below builds no digits and nothing
            // gets selected.
            _configuration.TryGetValue("Product_CPFDigits", out numberOfDigits);

            Button firstButton = null;
            HUD_E_CPFDigit lastCreatedButton = null;
            
            for (var i = 1; i <= numberOfDigits; i++)
            {
                GameObject digitPrefab = Resources.Load<GameObject>("CPFDigit");
                if (digitPrefab != null && _descriptorCpfDigits != null)
                {
                    GameObject digitBox = HUDTools.AddChild (_descriptorCpfDigits.grid.gameObject, digitPrefab);
                    digitBox.name = "Digit_" + i;
                    var buttonGO = digitBox.transform.Find("Button").gameObject;

                    var cpfDigit = buttonGO.GetComponent<HUD_E_CPFDigit>();
                    cpfDigit.Init(input);

                    HWidget widget = buttonGO.GetComponent<HWidget>();
                    Button digitButton = buttonGO.GetComponent<Button>();

                    if (i == 1)
                    {
                        firstButton = digitButton;
                    }


                    widget.ParentComponent = this;
                    hudElements.Add(widget);

                    // Guarda o nome do evento associado a ultima caixa de CPF digitada (botão de confirmar leitura)
                    if (i == numberOfDigits)
                    {
                        _fsmCpfReadEvent = _descriptorCpfDigits.CPFConfirmReadEventName;
                    }

                    // Antigo Keypad Navigation
                    if (ObjectUtil.IsNotNull(lastCreatedButton))
                    {
                        // Each previous digit's rightButton points at the next button. With 3
                        // digits this gives Digit_1 → Digit_2 → Digit_3, and the last digit gets
                        // no rightButton here.
                        lastCreatedButton.rightButton = buttonGO;
                    }

                    lastCreatedButton = cpfDigit;
                }

                yield return new WaitForEndOfFrame();

                // This block sits inside the loop. After every created digit it waits a frame,
                // refreshes the grid layout and reselects the first box, so with 11 digits it runs
                // 11 times. If the prefab fails to load, firstButton stays null and nothing is
                // selected.
                if (firstButton != null)
                {
                    screen.firstSelectableObject = firstButton.gameObject;

                    _descriptorCpfDigits.grid.SetLayoutHorizontal();
                    _descriptorCpfDigits.grid.SetLayoutVertical();
                    EventSystem.current.SetSelectedGameObject(firstButton.gameObject);
                }
            }
        }
    }
}
